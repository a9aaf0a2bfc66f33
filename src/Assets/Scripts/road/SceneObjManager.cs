/*
 * A lazily created singleton maps SceneObj_ID to SceneObj definitions, built once and looked up by
 * ID. The constructor allocates the map before calling init, which fills it with twelve entries;
 * init would throw on a null map if the order were swapped. Every entry has exactly one part, with
 * unit scale and zero offset, so the part sits at the object's origin at its native size.
 * GetSceneObj returns the shared definition, or null for an unregistered ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneObjManager
{
    public int [] ROAD_END_OBJ= {3, 4, 5, 8, 13}; 
    private SceneObjManager()
    {
        m_ObjMap = new Dictionary<SceneObj_ID, SceneObj>();
        // The map must exist before init runs, because init adds straight into it.
        init();
    }

    private Dictionary<SceneObj_ID, SceneObj> m_ObjMap;
    private static SceneObjManager m_pIns = null;
    public static SceneObjManager GetSingleTon()
    {
        // Built on the first request; every later call returns the same instance.
        if (m_pIns == null)
        {
            m_pIns = new SceneObjManager();
        }
        return m_pIns;
    }

    public SceneObj GetSceneObj(SceneObj_ID id)
    {
        // Checking first avoids the KeyNotFoundException the indexer would throw.
        if (!m_ObjMap.ContainsKey(id))
        {
            return null;
        }

        return m_ObjMap[id];
    }

    private void init()
    {
        //BUILDING_1
        SceneObj sceneObj = new SceneObj(SceneObj_ID.BUILDING_1, 1);
        // The base type is chosen independently of the ID's name: BUILDING_1 uses OBJ_TORCH.
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_TORCH;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        // Add throws on a repeated ID, so each SceneObj_ID may appear only once in init.
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //BUILDING_2
        sceneObj = new SceneObj(SceneObj_ID.BUILDING_2, 1);
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_BIRD;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //TREE_LARGE_1
        sceneObj = new SceneObj(SceneObj_ID.TREE_LARGE_1, 1);
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_STONE1;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        // TREE_LARGE_1 ends up identical to STONE_LARGE_1 and STONE_LARGE_2, since all three use
        // OBJ_STONE1 with the same scale and position.
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //TREE_LARGE_2
        sceneObj = new SceneObj(SceneObj_ID.TREE_LARGE_2, 1);
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_STONE2;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //TREE_LARGE_3
        sceneObj = new SceneObj(SceneObj_ID.TREE_LARGE_3, 1);
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_TREE;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //STONE_SMALL_1
        sceneObj = new SceneObj(SceneObj_ID.STONE_SMALL_1, 1);
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_CRYSTAL;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //STONE_MIDDLE_1
        sceneObj = new SceneObj(SceneObj_ID.STONE_MIDDLE_1, 1);
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_PIRATEBOAT;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //STONE_LARGE_1
        sceneObj = new SceneObj(SceneObj_ID.STONE_LARGE_1, 1);
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_STONE1;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //STONE_LARGE_2
        sceneObj = new SceneObj(SceneObj_ID.STONE_LARGE_2, 1);
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_STONE1;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //TORCH_SMALL_1
        sceneObj = new SceneObj(SceneObj_ID.TORCH_SMALL_1, 1);
        // TORCH_SMALL_1 matches TREE_LARGE_2, and both use OBJ_STONE2.
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_STONE2;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //BIRD_1
        sceneObj = new SceneObj(SceneObj_ID.BIRD_1, 1);
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_CARROUSEL;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);

        //CRYSTAL_1
        sceneObj = new SceneObj(SceneObj_ID.CRYSTAL_1, 1);
        // CRYSTAL_1 matches STONE_MIDDLE_1, and both use OBJ_PIRATEBOAT.
        sceneObj.m_TypeArray[0] = SceneObj_Base_Type.OBJ_PIRATEBOAT;
        sceneObj.m_ScaleArray[0] = new Vector3(1, 1, 1);
        sceneObj.m_PosArray[0] = new Vector3(0, 0, 0);
        m_ObjMap.Add(sceneObj.m_ID, sceneObj);
    }
}
