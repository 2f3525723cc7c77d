/*
 * Holds one lazily created, shared instance of this PatchListBase subclass and hands it out
 * through Instance.
 */
using UnityEngine;

public class FullPatchList : PatchListBase
{
	static private FullPatchList instance = null;
	public static FullPatchList Instance
	{
		get
        {
            if( instance == null )
            {
                instance = new FullPatchList();
            }

            return instance;
        }
	}
}
