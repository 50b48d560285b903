/*
 * A singleton that loads design data from Design/ and the saved game in Awake, then drives camera
 * input from Update and camera placement from LateUpdate each frame, so input is read before the
 * camera moves.
 */
using UnityEngine;

public class GameManagement : PineGameObject {
    public static GameManagement Instance;
    // -- extend script
    public SaveGame _saveGame;

        protected override void Awake()
        {
            base.CreateSingleton<GameManagement>(ref GameManagement.Instance, false, false);
            GameDesign.Instance.SetPathLoad("Design/");
            GameDesign.Instance.LoadAllData();
            _saveGame = new SaveGame();
            _saveGame.SaveAwake();
            _saveGame.DataLoad();
        }

	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {
        CameraController.Instance.UpdateCameraController();
    }
    #region Lifecycle Update
    void LateUpdate()
    {
        CameraController.Instance.LateUpdateCameraController();
    }
    #endregion
}
