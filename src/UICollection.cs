/*
 * A registry that maps string keys to GameObjects set in the inspector, with typed getters and
 * helpers that set labels, sprites, textures, buttons and sliders by key. Awake fills
 * componentDict from componentList. Each entry is keyed by its name, or by its GameObject's name
 * when the name is empty, and entries without a GameObject are skipped. Lookups return null for
 * unknown keys. SetActive, SetDisableButton and the two-argument SetLabel do nothing when a lookup
 * finds nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICollection : MonoBehaviour
{
	public List<UICollectionData> componentList = new List<UICollectionData>();
	
	/// <summary>
	/// Values are stored as object, and only UICollectionData entries are ever added.
	/// </summary>
	private Dictionary<string, System.Object> componentDict = new Dictionary<string, System.Object>();

    void Awake()
    {
		foreach (UICollectionData collection in componentList)
		{
			if (collection.gameObject == null)
			{
				continue;
			}

			string key = string.IsNullOrEmpty( collection.name ) ? collection.gameObject.name : collection.name;
			// Dictionary.Add throws an ArgumentException when two entries resolve to the same key.
			componentDict.Add(key, collection);
		}
    }
	
	void OnDestroy()
    {
    }

	/// <summary>
	/// Becomes true once at least one entry has been registered.
	/// </summary>
	public bool Varify { get { return componentDict != null && componentDict.Count > 0; } }

	public UILabel GetLabel(string key)
	{
		return GetUIComponent<UILabel>(key);
	}

	public UISprite GetSprite(string key)
	{
		return GetUIComponent<UISprite>(key);
	}

	public UIImageButton GetImageButton(string key)
	{
		return GetUIComponent<UIImageButton>(key);
	}
	
	public SliderControlSingle GetSliderSingle(string key)
	{
		return GetUIComponent<SliderControlSingle>(key);
	}
	
	public SliderControlDouble GetSliderDouble(string key)
	{
		return GetUIComponent<SliderControlDouble>(key);
	}

	public GameObject GetUIGameObject(string key)
	{
		if (componentDict.ContainsKey(key))
		{
			// Requires the exact UICollectionData type.
			if (componentDict[key].GetType() != typeof(UICollectionData))
			{
				return null;
			}

			return ((UICollectionData)componentDict[key]).gameObject;
		}
		else
		{
			return null;
		}
	}

	public T GetUIComponent<T>(string key) where T : Component
	{
		if (componentDict.ContainsKey(key))
		{
			if (componentDict[key].GetType() != typeof(UICollectionData))
			{
				return null;
			}
			
			GameObject go = ((UICollectionData)componentDict[key]).gameObject;
            // Searches the registered object itself, not its children.
            return go.GetComponent<T>();
		}
		else
		{
			return null;
		}
	}
	
	
	public void ChangeSprite(string targetKey, string spriteName)
	{
		GetSprite( targetKey ).spriteName = spriteName;
        // MakePixelPerfect resizes the sprite to the new image's native size.
        GetSprite(targetKey).MakePixelPerfect();
	}
	
	public void ChangeSprite(string targetKey, string objectName, string spriteName)
	{
        if (string.IsNullOrEmpty(objectName))
        {
            // With no objectName given, only the first UISprite on the object or its active
            // children changes.
            GetUIGameObject(targetKey).GetComponentInChildren<UISprite>().spriteName = spriteName;
        }
        else
        {
            // Inactive children are searched too, and every sprite with a matching name changes.
            foreach (UISprite temp in GetUIGameObject(targetKey).GetComponentsInChildren<UISprite>(true))
            {
                if (temp.name.Equals(objectName))
                {
                    temp.spriteName = spriteName;
                }
            }
        }
	}
	
	public void ChangeTexture(string targetKey, Texture mainTexture)
	{
		GetUIComponent<UITexture>( targetKey ).mainTexture = mainTexture;
	}
	
	
	public void SetActive(string targetKey, bool sw)
	{
		GameObject obj = GetUIGameObject( targetKey );
		if (obj != null)
		{
			obj.SetActive( sw );
		}
	}
	
	public void SetDisableButton(string targetKey, bool sw)
	{
		UIImageButton button = GetImageButton( targetKey );
		if (button != null)
		{
			// Enables or disables the button and applies the same flag to its label colors: true
			// restores the defaults and false shows the disabled color.
			button.isEnabled = sw;
			

            UIButtonLabelColor disableColor = button.gameObject.GetComponent<UIButtonLabelColor>();
			if (disableColor != null)
			{
				disableColor.OnDisableColorAll( sw );
			}
			
		}
	}
	
	public void SetLabel(string targetKey, string text)
	{
		UILabel label = GetLabel( targetKey );
		if (label != null)
		{
			label.text = text;
		}
	}

    public void SetLabel(string targetKey, string objectName, string text)
    {
        if (string.IsNullOrEmpty(objectName))
        {
            // With no objectName given, the first UILabel on the object or its active children
            // gets the text.
            GetUIGameObject(targetKey).GetComponentInChildren<UILabel>().text = text;
        }
        else
        {
            foreach (UILabel temp in GetUIGameObject(targetKey).GetComponentsInChildren<UILabel>(true))
            {
                if (temp.name.Equals(objectName))
                {
                    temp.text = text;
                    // Stops at the first match, unlike ChangeSprite, which changes every matching
                    // sprite.
                    break;
                }
            }
        }
    }
	
	public void SetSingleSlider(string targetKey, float current, float max)
	{
		// Sets the starting amount and total without animating.
		GetSliderSingle( targetKey ).InitSlider( current, max );
	}
	
	public void ChangeSingleSlider(string targetKey, float value)
	{
		GetSliderSingle( targetKey ).ChangeSlider( value );
	}
	
	public void ChangeSingleSliderOverCost(string targetKey, float value)
	{
		// Adds the value and records in OverCost the part beyond 0..Max.
		GetSliderSingle( targetKey ).ChangeSliderOverCost( value );
	}
	
	public void SetDoubleSlider(string targetKey, float current, float max)
	{
		GetSliderDouble( targetKey ).InitSlider( current, max );
	}
	
	public void ChangeDoubleSlider(string targetKey, float value)
	{
		GetSliderDouble( targetKey ).ChangeSlider( value );
	}
}
