using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hit flash of a character: every material of the model is lit for a moment. UpdateMaterial
/// gathers the materials again after parts are changed.
/// </summary>
public sealed class ElementShader : MonoBehaviour
{
    private const float flashTime = 0.1f;

    private List<Material> materialList = new List<Material>();
    private float remainTime = 0f;

    public void UpdateMaterial()
    {
        materialList.Clear();
        foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material material in renderer.materials)
            {
                if (material != null)
                {
                    materialList.Add(material);
                }
            }
        }
    }

    public void Flash()
    {
        remainTime = flashTime;
        SetFlashColor(Color.white);
    }

    private void Update()
    {
        if (remainTime > 0f)
        {
            remainTime -= Time.deltaTime;
            if (remainTime <= 0f)
            {
                SetFlashColor(Color.black);
            }
        }
    }

    private void SetFlashColor(Color color)
    {
        foreach (Material material in materialList)
        {
            if (material != null)
            {
                material.SetColor("_FlashColor", color);
            }
        }
    }
}
