/*
 * Downloads a picture from a URL into the child UITexture. The texture stays hidden until a
 * download succeeds, and URLs ending in gif are never requested, so their texture stays hidden.
 */
using UnityEngine;
using System.Collections;

public class GuiFriendFacebookAttachPicture : MonoBehaviour 
{
	UITexture uiTexture;

    // Use this for initialization
    void Awake()
    {
        uiTexture = GetComponentInChildren<UITexture>();
    }

	public void DownloadingPicture(string url)
	{
        StartCoroutine(DownPicture(url));
	}

	IEnumerator DownPicture(string url)
	{
		uiTexture.enabled = false;

        // The URL is lower-cased only for the extension test, so both GIF and gif match. The URL
        // as given is what gets requested.
        string checkEx = url.ToLower();

        if (!checkEx.EndsWith("gif"))
        {
            WWW www = new WWW(url);
			yield return www;

			// On a download error the texture stays disabled and keeps its previous mainTexture.
			if (string.IsNullOrEmpty(www.error))
			{
				uiTexture.mainTexture = www.texture;
				uiTexture.enabled = true;
			}
        }
		else{
            // gif file is not setting
            yield return null;
		}
	}
}
