/*
 * Builds a reverse GUI texture map: for each bundle file name, the list of parent keys that
 * reference it, held in a singleton created on first access. LoadGuiDependencyAsset parses text
 * where a line starting with "@" sets the current key and each following line adds that key to the
 * entry for the line's file name. GetGuiParents answers queries by file name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

/*
 * GUI 폴더 texture 공유용
 */

public class DependencyParentParentPatchList
{

    private static DependencyParentParentPatchList instance = null;
    public static DependencyParentParentPatchList Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DependencyParentParentPatchList();
            }
            return instance;
        }
    }

    private Dictionary<string, List<string>> guiParentDic = new Dictionary<string, List<string>>();

    /*
     * String 값에서   :  parent file path
     *                  child file path
     * 으로 되어있음
     */
    private string currKey;

    public DependencyParentParentPatchList()
    {
    }

    // file format  :  @+key
    //                  assetbundle path
    // key 기준으로 각 assetbundle path를 key에 add 한다
    public void LoadGuiDependencyAsset(string path)
    {
        // Once the map holds entries, further calls return without parsing.
        if (guiParentDic.Count != 0) return;

        TextAsset textFile = null;
        if (textFile != null)
        {
            // Lines are split only on CRLF; empty lines are skipped.
            string[] strResults = Regex.Split(textFile.text, "\r\n");
            foreach (string strPath in strResults)
            {
                if (string.IsNullOrEmpty(strPath))
                {
                    continue;
                }
                if (strPath.StartsWith("@"))
                {
                    string str = "@AssetFiles/";
                    // Drops as many characters as "@AssetFiles/" holds, twelve, whatever they are:
                    // "@AssetFiles/gui/main" gives "gui/main".
                    currKey = strPath.Remove(0, str.Length);
                }
                else
                {
                    // Keyed by file name only, so files with the same name in different folders
                    // share one entry.
                    string str = Path.GetFileName(strPath);
                    if (!guiParentDic.ContainsKey(str))
                    {
                        guiParentDic.Add(str, new List<string>());
                    }

                    List<string> parentsList;
                    guiParentDic.TryGetValue(str, out parentsList);
                    // Keeps each parent once per file even if listed repeatedly.
                    if (!parentsList.Contains(currKey))
                    {
                        parentsList.Add(currKey);
                    }
                }
            }
        }
    }

    // query 함수
    // file path 넘겨주면 있는지 확인하고
    // 있으면 그 key를 return 해줌
    public List<string> GetGuiParents(string filePath)
    {
        // The directory part is ignored; the stored list itself is returned, or null for an
        // unknown name.
        string sKey = Path.GetFileName(filePath);

        List<string> parents;
        if (!guiParentDic.TryGetValue(sKey, out parents)) return null;

        return parents;
    }
}
