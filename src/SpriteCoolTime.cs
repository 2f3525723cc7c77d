/*
 * Caches the UISprite on this object and shows or hides the object through SetActiveSprite;
 * RequireComponent makes Unity add a UISprite and a BoxCollider with it.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
[RequireComponent(typeof(BoxCollider))]
public class SpriteCoolTime : MonoBehaviour
{
    private UISprite sprite;

    private void Awake()
    {
        sprite = gameObject.GetComponent<UISprite>();
    }

    public void SetActiveSprite(bool sw)
    {
        // The sprite's GameObject is this component's own object, so hiding it also deactivates
        // this script.
        sprite.transform.gameObject.SetActive(sw);
    }
}
