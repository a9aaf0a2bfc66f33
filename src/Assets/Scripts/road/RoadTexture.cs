/*
 * While an object tagged as the camera root overlaps this trigger, this road's renderers show a
 * cover texture through a controller taken from RoadTextureManager. When that object leaves, the
 * original textures are restored and the controller is handed back with Recycle.
 */
using System.Collections.Generic;
using UnityEngine;


public class RoadTexture : MonoBehaviour
{

        [SerializeField]
        private List<Renderer> modelRendererLst;

        [SerializeField]
        private Texture textureWhenBeCovered;

        private TextureSwitchController switchController;

        #region 碰撞响应

        private void OnTriggerEnter(Collider _clder)
        {
            if (switchController == null && _clder.CompareTag(CommonStr.Instance.CameraRoot))
            {
                switchController = RoadTextureManager.Instance.GetOneController();
                switchController.BackUpAll(modelRendererLst, textureWhenBeCovered);
            }
        }

        /// <summary>
        /// Repeats the Enter logic, so a controller is obtained on any overlapping frame where none
        /// is held. The null check keeps it to a single controller.
        /// </summary>
        private void OnTriggerStay(Collider _clder)
        {
            if (switchController == null && _clder.CompareTag(CommonStr.Instance.CameraRoot))
            {
                switchController = RoadTextureManager.Instance.GetOneController();
                switchController.BackUpAll(modelRendererLst, textureWhenBeCovered);
            }
        }

        private void OnTriggerExit(Collider _clder)
        {
            // The controller is released and set to null, so a later overlap takes a fresh one.
            if (switchController != null && _clder.CompareTag(CommonStr.Instance.CameraRoot))
            {
                switchController.RestoreAll(modelRendererLst);
                RoadTextureManager.Instance.Recycle(switchController);
                switchController = null;
            }
        }

        #endregion

}
