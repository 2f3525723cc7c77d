/*
 * Builds a character model by instantiating a prefab under a parent object, then edits its parts
 * by name. Renderers are looked up by name among all children, inactive ones included, and can be
 * shown, hidden, added from other prefabs or destroyed. Added parts hang from a named bone for
 * mesh renderers or from the model root for skinned ones. Create must have succeeded before any
 * other method is called, since all of them go through ModelObject.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The character's model object, created from a prefab under the character, and the mesh parts
/// (equipment) put on and taken off it by name.
/// </summary>
public sealed class CharacterModel : MonoBehaviour
{
    public GameObject ModelObject { get; private set; }

    /// <summary>
    /// False when the prefab cannot be created; a second call keeps the first model.
    /// </summary>
    public bool Create(GameObject parent, string prefabPath)
    {
        if (ModelObject == null)
        {
            // parent must not be null, since its transform is read.
            ModelObject = AssetObject.CreateGameObject(prefabPath, parent.transform);
        }
        return ModelObject != null;
    }

    public void Show(bool show)
    {
        // The true argument includes inactive children, so parts under disabled objects are
        // switched too.
        foreach (Renderer renderer in ModelObject.GetComponentsInChildren<Renderer>(true))
        {
            renderer.enabled = show;
        }
    }

    /// <summary>
    /// Hidden by a zero scale, so the model keeps animating.
    /// </summary>
    public void ShowScale(bool show)
    {
        // Showing always sets the scale to one, so any other scale the model had is lost.
        ModelObject.transform.localScale = show ? Vector3.one : Vector3.zero;
    }

    public bool IsLocalPositionZero()
    {
        // Unity's Vector3 == allows a tiny tolerance, so near-zero positions also count.
        return ModelObject.transform.localPosition == Vector3.zero;
    }

    public Transform FindTransform(string name)
    {
        return GlobalUtility.FindTransformByName(ModelObject.transform, name);
    }

    public List<string> FindAllTransformName()
    {
        List<string> names = new List<string>();
        GlobalUtility.FindAllTransformName(ModelObject.transform, names);
        return names;
    }

    public bool FindMeshRenderer(string meshName)
    {
        return FindRenderer<MeshRenderer>(meshName) != null;
    }

    public bool FindSkinnedMeshRenderer(string meshName)
    {
        return FindRenderer<SkinnedMeshRenderer>(meshName) != null;
    }

    public bool ShowMeshRenderer(string meshName, bool show)
    {
        return ShowRenderer(FindRenderer<MeshRenderer>(meshName), show);
    }

    public bool ShowSkinnedMeshRenderer(string meshName, bool show)
    {
        return ShowRenderer(FindRenderer<SkinnedMeshRenderer>(meshName), show);
    }

    /// <summary>
    /// Takes the named mesh out of the prefab at path and fixes it to the bone with the given
    /// local rotation.
    /// </summary>
    public Renderer InsertMeshRenderer(string path, string meshName, string boneName, Quaternion quaternion)
    {
        Transform bone = FindTransform(boneName);
        // Without the bone, the prefab is never loaded and null is returned.
        if (bone != null)
        {
            GameObject part = CreatePart(path, meshName, bone);
            if (part != null)
            {
                part.transform.localRotation = quaternion;
                // If the named child has no MeshRenderer, the part stays attached to the bone but
                // null is returned.
                return part.GetComponent<MeshRenderer>();
            }
        }
        return null;
    }

    public Renderer InsertSkinnedMeshRenderer(string path, string meshName)
    {
        GameObject part = CreatePart(path, meshName, ModelObject.transform);
        return (part != null) ? part.GetComponent<SkinnedMeshRenderer>() : null;
    }

    public bool RemoveMeshRenderer(string path, string meshName)
    {
        return RemovePart(FindRenderer<MeshRenderer>(meshName));
    }

    public bool RemoveSkinnedMeshRenderer(string path, string meshName)
    {
        return RemovePart(FindRenderer<SkinnedMeshRenderer>(meshName));
    }

    private GameObject CreatePart(string path, string meshName, Transform parent)
    {
        GameObject prefab = AssetObject.CreateGameObject(path);
        if (prefab == null)
        {
            return null;
        }
        Transform mesh = GlobalUtility.FindTransformByName(prefab.transform, meshName);
        GameObject part = null;
        if (mesh != null)
        {
            part = mesh.gameObject;
            // Renamed to meshName because a renderer's name is its GameObject's name, which
            // FindRenderer and the Remove methods match on.
            part.name = meshName;
            // Reparented out of the prefab before Destroy(prefab), so destroying the rest of the
            // prefab leaves the part alive.
            part.transform.parent = parent;
            part.transform.localPosition = Vector3.zero;
            part.transform.localScale = Vector3.one;
        }
        Destroy(prefab);
        return part;
    }

    private bool RemovePart(Renderer renderer)
    {
        if (renderer != null)
        {
            // DestroyImmediate removes the part at once, so a search in the same frame no longer
            // finds it; Destroy would wait until the frame ends.
            DestroyImmediate(renderer.gameObject);
            return true;
        }
        return false;
    }

    private T FindRenderer<T>(string meshName) where T : Renderer
    {
        foreach (T renderer in ModelObject.GetComponentsInChildren<T>(true))
        {
            // The first renderer of the type with that name wins; later duplicates are never
            // reached.
            if (renderer.name == meshName)
            {
                return renderer;
            }
        }
        return null;
    }

    private bool ShowRenderer(Renderer renderer, bool show)
    {
        if (renderer != null)
        {
            renderer.enabled = show;
            return true;
        }
        return false;
    }
}
