/*
 * Unloads unreferenced assets, then forces a full garbage collection.
 */
using UnityEngine;
using System;
//清理给引用为空的资源
public class CleanUnUsedResources
{
	public static void dealclean ()
	 {
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
	}
}
