/*
 * Loads the "game" scene synchronously as soon as this component starts.
 */
using UnityEngine;
using LitJson;

public class UI_MainMenu : MonoBehaviour
{
	public Texture	BackGround;

    void Start () 
    {
        //测试调用游戏场景
        Application.LoadLevel("game");

    }
	
	void Update () 
    {
	
	}

  


}
