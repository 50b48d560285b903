/*
 * Sets up the player character in the world scene by loading a character prefab for the saved shop
 * choice and skin, then resets or starts its animation and physics state. Awake must run first
 * because Init, InitModel, Respawn and StartGame use the cached transform. Init loads the model,
 * resets it with Respawn and then moves it to teleport 0. Each visible model is paired with a
 * second, unrendered copy of the same prefab. Respawn and StartGame set animator flags on both
 * copies, and StartGame also arms the stuck-check record.
 */
using UnityEngine;

public class WorldCharacter : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static WorldCharacter _this;

	public Rigidbody _rigidbody;

	public Light MainLight;

	public enum enumCharacterTypeControl {
		ControlType1 = 0,
		ControlType2 = 1,
		ControlType3 = 2
	}

	private Rigidbody[] _childRigidBodiesRagdoll;
	private struct varCheckCharacterStuck {
		public int State;
		public float TimeCheck;
		public Vector3 LastPosition;
	}
	private varCheckCharacterStuck _varCheckCharacterStuck;

	[HideInInspector]
	public CharacterModel _currentCharacterModel;

	[HideInInspector]
	public bool _isPauseGame = false;

	private Transform _transform;

	void Awake() {
		_this = this;
		_transform = transform;
	}

	public void Init() {
		// InitModel has to run before Respawn, because Respawn reads the current model and its
		// clone.
		InitModel (GameManagement.Instance._saveGame.GetCharacterShopChoosingIndex (), GameManagement.Instance._saveGame.GetCharacterSkinShopChoosingIndex ());
		Respawn ();
		_transform.position = WorlMapManager.Instance.GetTeleport (0);
	}

	public CharacterModel GetCharacterModel(int index, int skin) {
		System.Text.StringBuilder s = new System.Text.StringBuilder ();
		// Index and skin are zero-based, so index 0 with skin 2 loads "Man_1_Skin_3".
		s.AppendFormat ("SceneGameplay/Prefab/CharacterModel/Man_{0}_Skin_{1}", index + 1, skin + 1);
		GameObject man = Instantiate (Resources.Load (s.ToString ())) as GameObject;
		CharacterModel cModel = man.GetComponent<CharacterModel> ();
		return cModel;
	}

	public void InitModel(int index, int skin) {

		// Destroys the previous model and its clone before new ones are loaded.
		if (_currentCharacterModel != null) {
			Destroy (_currentCharacterModel._cloneModel.gameObject);
			Destroy (_currentCharacterModel.gameObject);
		}

		var characterModel = GetCharacterModel(index, skin);

		_currentCharacterModel = characterModel;

		_currentCharacterModel.transform.SetParent (_transform);
		// Places the model one unit below the root and scales it by 8 on each axis.
		_currentCharacterModel.transform.localPosition = Vector3.down;
		_currentCharacterModel.transform.localEulerAngles = Vector3.zero;
		_currentCharacterModel.gameObject.AddComponent<CharacterTriggerAnim> ();
		_currentCharacterModel.transform.localScale = new Vector3 (8, 8, 8);
	    
	    // Loads a second instance of the same prefab as the clone. It is not parented, and its
	    // renderers are disabled. AlwaysAnimate keeps its animator updating while nothing of it is
	    // drawn.
	    characterModel = GetCharacterModel(index, skin);

		_currentCharacterModel._cloneModel = characterModel;

	    _currentCharacterModel._cloneModel.gameObject.name += "AnimClone";

	    _currentCharacterModel._cloneModel._animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

	    var smrs = _currentCharacterModel._cloneModel.GetComponentsInChildren<SkinnedMeshRenderer>();
	    foreach (var smr in smrs)
	    {
	        smr.enabled = false;
	    }

        var mrs = _currentCharacterModel._cloneModel.GetComponentsInChildren<MeshRenderer>();
        foreach (var mr in mrs)
        {
            mr.enabled = false;
        }

        // The clone stays inactive until Respawn activates it.
        _currentCharacterModel._cloneModel.gameObject.SetActive(false);
	}

	private void SetChildRigidBodiesKinimatic(bool isKinematic){
		if (_childRigidBodiesRagdoll != null) {
			foreach (Rigidbody	r in _childRigidBodiesRagdoll) {
				r.isKinematic = isKinematic;
			}
		}
	}

	public void Respawn() {

        _currentCharacterModel._animator.enabled = true;

		_varStartEffect.StartState = 0;
		_rigidbody.useGravity = true;
		_rigidbody.velocity = Vector3.zero;
		// Makes the ragdoll bodies kinematic, or does nothing when no array is set.
		SetChildRigidBodiesKinimatic (true);
		_currentCharacterModel._cloneModel.gameObject.SetActive(true);

		_currentCharacterModel._animator.SetBool ("HasStartGameNoZ", false);
		_currentCharacterModel._cloneModel._animator.SetBool ("HasStartGame", false);
	    
        _currentCharacterModel._animator.Play("idle");
        _currentCharacterModel._cloneModel._animator.Play("idle");
	}

	public void StartGame() {
		CameraControl._this.StartFollow ();

		_varStartEffect.StartState = 1;
		_currentCharacterModel._animator.SetBool ("HasStartGameNoZ", true);
		_currentCharacterModel._cloneModel._animator.SetBool ("HasStartGame", true);
		// Stores the root-to-hip z gap, so root z 10 and hip z 9.5 give 0.5.
		_varStartEffect.OffsetZ = _transform.position.z - _currentCharacterModel._cloneModel._hip.position.z;

		// Arms the stuck check, using the current position as its baseline and a zeroed timer.
		_varCheckCharacterStuck.State = 1;
		_varCheckCharacterStuck.LastPosition = _transform.position;
		_varCheckCharacterStuck.TimeCheck = 0;
	}

	private struct varStartEffect {
		public int StartState;
		public float OffsetZ;
		public float TimeDelta;
	}
	private varStartEffect _varStartEffect;
}
