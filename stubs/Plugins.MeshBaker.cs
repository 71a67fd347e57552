// Stand-in for the Mesh Baker plug-in (MB2_MeshBaker, DigitalOpus.MB.Core): keeps the objects added
// for baking and builds a plain result object on Apply; no mesh is merged.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalOpus.MB.Core
{
    public enum MB_RenderType
    {
        meshRenderer,
        skinnedMeshRenderer,
    }
}

public class MB2_MeshBaker : MonoBehaviour
{
    public UnityEngine.Object textureBakeResults;
    public DigitalOpus.MB.Core.MB_RenderType renderType = DigitalOpus.MB.Core.MB_RenderType.meshRenderer;
    public bool doTan = true;
    /// <summary>The baked object in the scene, made by the first Apply.</summary>
    public GameObject resultSceneObject;

    List<GameObject> objsToMesh = new List<GameObject>();

    /// <summary>Adds gos to the bake and takes deleteGOs out of it (either may be null).</summary>
    public void AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs)
    {
        if (gos != null)
        {
            foreach (GameObject go in gos)
            {
                if (go != null && !objsToMesh.Contains(go))
                    objsToMesh.Add(go);
            }
        }
        if (deleteGOs != null)
        {
            foreach (GameObject go in deleteGOs)
                objsToMesh.Remove(go);
        }
    }

    /// <summary>
    /// Makes the result object when there is none yet: a scene object holding one child with a
    /// renderer of the bake's render type.
    /// </summary>
    public void Apply()
    {
        if (resultSceneObject != null)
            return;
        resultSceneObject = new GameObject(name + "-mesh");
        GameObject meshObject = new GameObject(name + "-mesh-mesh");
        meshObject.transform.parent = resultSceneObject.transform;
        if (renderType == DigitalOpus.MB.Core.MB_RenderType.skinnedMeshRenderer)
            meshObject.AddComponent<SkinnedMeshRenderer>();
        else
            meshObject.AddComponent<MeshRenderer>();
    }
}
