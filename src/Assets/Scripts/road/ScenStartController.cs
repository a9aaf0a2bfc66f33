/*
 * Creates or reuses the start-of-run scene object. Init rebuilds it only when none exists or
 * SceneBuilder's first road type has changed. A rebuild destroys the old object and loads a new
 * prefab named after the road type. Every call then sets the matching environment condition and
 * resets the object's coins.
 */
using System;
using UnityEngine;

public class ScenStartController
{
    private ScenStartController()
    {
       
    }

    public RoadShapeType CurStartSceneType { get; set; }
    private RoadShapeType curStartSceneType;

    private SceneStartObj curSceneStartObj;

    public SceneStartObj CurSceneStartObj { get { return curSceneStartObj; } }

    public void Init()
    {
        if (curSceneStartObj == null || CurStartSceneType != SceneBuilder.m_pIns.FirstRoadType)
        {
            //destory old scene
            if (curSceneStartObj != null)
            {
                // The role is detached before destroying, since destroying a parent also destroys
                // its children.
                if (RoleControl.m_pIns.transform.parent != null)
                {
                    Debug.LogError("RoleControl's Parent Is Not NULL!!!!!!!!!!!!!!!!!");
                    RoleControl.m_pIns.transform.parent = null;
                }

                UnityEngine.Object.Destroy(curSceneStartObj.gameObject);
            }

            //create new one
            if (SceneBuilder.m_pIns != null)
            {
                CurStartSceneType = SceneBuilder.m_pIns.FirstRoadType;
            }
            else
            {
                Debug.LogError("CurStartSceneType == null");
            }

            // The enum name completes the path, e.g. ROAD_SNOW loads
            // "Prefabs/SceneStartObj/SceneStartObj_ROAD_SNOW".
            SceneStartObj scenePrefab = Resources.Load<SceneStartObj>("Prefabs/SceneStartObj/SceneStartObj_" + CurStartSceneType.ToString());
            curSceneStartObj = UnityEngine.Object.Instantiate(scenePrefab) as SceneStartObj;
            scenePrefab = null;
            Resources.UnloadUnusedAssets();

            curSceneStartObj.transform.parent = null;
            // With no parent, this places the object at z = -4.95 in world space.
            curSceneStartObj.transform.localPosition = new Vector3(0, 0, -4.95f);
        }

        if (ConditionController.m_pIns != null)
        {
            // Road types not listed here leave the current condition unchanged.
            switch (CurStartSceneType)
            {
                case RoadShapeType.ROAD_WALL:
                    ConditionController.m_pIns.SetNormalCondition();
                    break;
                case RoadShapeType.ROAD_HIGH:
                    ConditionController.m_pIns.SetSeaCondition();
                    break;
                case RoadShapeType.ROAD_LOW:
                    ConditionController.m_pIns.SetBeachCondition();
                    break;
                case RoadShapeType.ROAD_SNOW:
                    ConditionController.m_pIns.SetSnowCondition();
                    break;
            }
        }

        // This runs even when the object is reused, so the previous run's start coins are removed.
        CurSceneStartObj.Reset();
    }
}
