/// <summary>
/// Document의 singleton화 및 interface단
/// 짝꿍: DocumentTable.cs
/// </summary>
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class Document : MonoSingleton<Document>
{
    public DocumentTable Table { get; private set; }
    public DocumentFilter Filter { get; private set; }

    #region 기본함수
    private void Awake()
    {
        HideInHierarchy();
    }

    /// <summary>
    /// Table and Filter stay null until the coroutine below assigns them.
    /// </summary>
    public void Initialize()
    {
        StartCoroutine(InitializeEx());
    }

    IEnumerator InitializeEx()
    {
        //  Table Initialize
        {
            // The table must report IsReady before the filter is added, and Ready is called only
            // after both have loaded; a null component skips its wait.
            Table = AssetObject.InsertComponent<DocumentTable>(this.gameObject);
            if (Table != null)
                while (!Table.IsReady)
                    yield return null;
        }

        //  Filter Initialize
        {
            Filter = AssetObject.InsertComponent<DocumentFilter>(this.gameObject);
            if (Filter != null)
                while (!Filter.IsReady)
                    yield return null;
        }

        Ready();
    }
    #endregion
}
