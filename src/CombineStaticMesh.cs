/*
 * Groups the enabled mesh renderers under meshToCombine and merges each group into one mesh on a
 * new child of that root. CombineTransform walks every MeshFilter found. It buckets those that
 * have a renderer, mesh and material by shared material, then within each material by lightmap
 * index and vertex total, with a fresh GameObjectInstance per bucket. The Combine overload then
 * merges each bucket and puts the result on that object's MeshFilter. Start runs this once at
 * load; the context-menu Combine runs it from the inspector with timing.
 */
using System.Collections.Generic;
using UnityEngine;
public class GameObjectInstance
{
    /// <summary>
    /// Output object for one group; verticesCount is the running total of the shared meshes in
    /// childMesh, checked against 65535.
    /// </summary>
    public GameObject obj;
    public int verticesCount;
    public List<MeshFilter> childMesh;
}

/// <summary>
/// Merges enabled child meshes under meshToCombine into one object per material; the source mesh
/// components are destroyed.
/// </summary>
public class CombineStaticMesh : MonoBehaviour
{
	public Transform meshToCombine;
	
	/// <summary>
	/// Keyed by the shared material asset, so renderers using the same material share groups. It is
	/// cleared on each run, but objects made by earlier runs stay in the scene.
	/// </summary>
	private Dictionary<Material, List<GameObjectInstance>> materialDict = new Dictionary<Material, List<GameObjectInstance>>();
	
	public void Start()
	{
	    CombineTransform(meshToCombine);
	}
	
	[ContextMenu("CombineTransform")]
	public void Combine()
	{
	    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
	    stopWatch.Start();
		CombineTransform(meshToCombine);
        stopWatch.Stop();
        Debug.Log("-runTime---" + stopWatch.ElapsedMilliseconds);
	}
	
	/// <summary>
	/// Gives the new object an identity local transform under the root, so its worldToLocalMatrix
	/// equals the root's. Render settings come from the renderer that started the group.
	/// lightmapIndex must be copied because CombineTransform matches groups on it. The scale-offset
	/// is set to identity because each source's offset is passed to the combiner with its
	/// MeshInstance.
	/// </summary>
	private void InitNewGameObject(GameObject materriaObj, Transform trans, Renderer curRenderer)
	{
		materriaObj.transform.parent = trans;
		materriaObj.transform.localScale = new Vector3(1, 1, 1);
		materriaObj.transform.localRotation = Quaternion.identity;
		materriaObj.transform.localPosition = Vector3.zero;
		materriaObj.layer = curRenderer.gameObject.layer;
		MeshRenderer mr = materriaObj.gameObject.AddComponent<MeshRenderer>();
		mr.material = curRenderer.sharedMaterial;
		mr.enabled = true;
		mr.shadowCastingMode = curRenderer.shadowCastingMode;
		mr.receiveShadows = curRenderer.receiveShadows;
		mr.useLightProbes = curRenderer.useLightProbes;
		mr.reflectionProbeUsage = curRenderer.reflectionProbeUsage;
		mr.lightmapIndex = curRenderer.lightmapIndex;
		mr.lightmapScaleOffset = new Vector4(1, 1, 0, 0);
		materriaObj.name = "combineGameObj";
	}
	
	public void CombineTransform(Transform trans)
	{
		materialDict.Clear();
	    // Includes the root's own MeshFilter; GetComponentsInChildren skips inactive objects by
	    // default.
	    Component[] filters = trans.GetComponentsInChildren<MeshFilter>();
	    for (int i = 0; i < filters.Length; i++)
	    {
	        MeshFilter curMeshFilter = (MeshFilter)filters[i];
	        Renderer curRenderer = filters[i].GetComponent<Renderer>();
	        if (curRenderer != null && curRenderer.enabled && curMeshFilter.sharedMesh != null && curRenderer.sharedMaterial != null)
	        {
	            List<GameObjectInstance> goInstanceList;
	            // The first use of a material creates an empty group, and FindLast below picks it
	            // up because its lightmapIndex came from this same renderer.
	            if(!materialDict.TryGetValue(curRenderer.sharedMaterial,out goInstanceList))
	            {
	                goInstanceList=new List<GameObjectInstance>();
	                GameObject materialCombinObj = new GameObject();
	                InitNewGameObject(materialCombinObj,trans,curRenderer);
	                GameObjectInstance goInstance=new GameObjectInstance();
	                goInstance.obj=materialCombinObj;
	                goInstance.verticesCount=0;
	                goInstance.childMesh=new List<MeshFilter>();
	                goInstanceList.Add(goInstance);
	                materialDict.Add(curRenderer.sharedMaterial,goInstanceList);
	            }
	            // FindLast takes only the most recent matching group, so earlier groups are not
	            // filled again. Example: meshes of 40000 and then 30000 vertices on one material
	            // and lightmap would total 70000, so the second starts a new group.
	            GameObjectInstance goIns=goInstanceList.FindLast(g => g.obj.GetComponent<MeshRenderer>().lightmapIndex == curRenderer.lightmapIndex);
	            // Stays under 65535 vertices per mesh (16-bit index limit); a mesh on another
	            // lightmap, or one that would reach it, starts a new group for the same material.
	            if(goIns!=null && goIns.verticesCount+curMeshFilter.sharedMesh.vertexCount<65535)
	            {
	                goIns.childMesh.Add(curMeshFilter);
	                goIns.verticesCount+=curMeshFilter.sharedMesh.vertexCount;
	            }
	            else
	            {
            	    GameObject materialCombinObj = new GameObject();
	                InitNewGameObject(materialCombinObj,trans,curRenderer);
	                GameObjectInstance goInstance=new GameObjectInstance();
	                goInstance.obj=materialCombinObj;
	                goInstance.verticesCount=0;
	                goInstance.childMesh=new List<MeshFilter>();
	                goInstanceList.Add(goInstance);
	                goInstance.verticesCount+=curMeshFilter.sharedMesh.vertexCount;
	                goInstance.childMesh.Add(curMeshFilter);
	            }
	        }
	    }
	    int count = 0;
	    foreach (KeyValuePair<Material, List<GameObjectInstance>> kvp in materialDict)
	    {
	        for (int i=0;i<kvp.Value.Count;i++)
	        {
	            Combine(kvp.Value[i]);
	            count++;
	        }
	    }
	}
	
	//合并
	public void Combine( GameObjectInstance gameObjectInstance)
	{
	    Matrix4x4 parentMatrix = gameObjectInstance.obj.transform.worldToLocalMatrix;
	    List<MeshCombineUtility.MeshInstance> m_combine = new List<MeshCombineUtility.MeshInstance>();
	    for (int j = 0; j < gameObjectInstance.childMesh.Count; j++)
	    {
	        MeshFilter meshFilter = gameObjectInstance.childMesh[j];
	        Renderer curRenderer = meshFilter.GetComponent<Renderer>();
	        MeshCombineUtility.MeshInstance combine;
	        combine = new MeshCombineUtility.MeshInstance ();
	        combine.mesh = meshFilter.sharedMesh;
	        combine.lightmapScaleOffset = curRenderer.lightmapScaleOffset;
	        if (curRenderer != null && curRenderer.enabled && combine.mesh != null)
	        {
	            // Maps each source's local vertices into the output object's local space: source
	            // local to world, then world to the output's local space.
	            combine.transform = parentMatrix * meshFilter.transform.localToWorldMatrix;
	            if (m_combine != null)
	            {
	                m_combine.Add(combine);
	            }
	            // Destroys only the source renderer and mesh filter, leaving the GameObject,
	            // its other components and its children in place.
	            GameObject.DestroyImmediate(curRenderer);
	            GameObject.DestroyImmediate(meshFilter);
	        }
	    }
	    // Adds a MeshFilter only when missing, so the group object ends with one, holding the
	    // combined mesh.
	    if (gameObjectInstance.obj.GetComponent<MeshFilter>() == null)
	        gameObjectInstance.obj.AddComponent<MeshFilter>();
	    MeshFilter filter = gameObjectInstance.obj.GetComponent<MeshFilter>();
	    filter.sharedMesh = MeshCombineUtility.Combine(m_combine);
	}
}
