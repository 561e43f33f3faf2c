/*
 * Drives a two-layer scrolling background on an instanced material. A base texture and an optional
 * detail texture each scroll by their own drift and speed plus the camera's travel direction.
 * Start colors the material and records the starting object and texture scales. It then stretches
 * the background, its star emitters and its textures to the screen's aspect, and Update repeats
 * that fit whenever the screen orientation changes.
 */
using UnityEngine;

public class MoveGalaxy : MonoBehaviour
{
	[SerializeField]
	private float BaseSpeed;

	[SerializeField]
	private Color BaseColor = Color.blue;

	[SerializeField]
	private float BaseHorizontalMovement;

	[SerializeField]
	private float BaseVerticalMovement;

	[SerializeField]
	private float DetailSpeed;

	[SerializeField]
	private Color DetailColor = Color.magenta;

	[SerializeField]
	private float DetailHorizontalMovement;

	[SerializeField]
	private float DetailVerticalMovement;

	[SerializeField]
	private ParticleSystem[] _starParticleSystems;

	private Vector2 baseOffset;
	private Vector2 detailOffset;
	private Transform _camera;
	private Vector3 oldCamPos;

	private Transform _localTransform;
	private Material _localMaterial;
	private Vector3 _startBackgroundScale;
	private Vector2 _startMainTextureScale;
	private Vector2 _startDetailTextureScale;
	private ScreenOrientation _orientation;

	void Start()
	{
		_localTransform = transform;
		_camera = Camera.main.transform;
		// Renderer.material returns a per-object copy, which OnDestroy destroys because it is not
		// freed with the object.
		_localMaterial = GetComponent<Renderer>().material;
		_localMaterial.SetColor("_MainColor", BaseColor);
		_localMaterial.SetColor("_DetailColor", DetailColor);
		// The start values are kept so that each refit scales from the originals instead of
		// compounding on earlier refits.
		_startBackgroundScale = _localTransform.localScale;
		_startMainTextureScale = _localMaterial.GetTextureScale("_MainTex");

		if (_localMaterial.HasProperty("_DetailTex"))
		{
			_startDetailTextureScale = _localMaterial.GetTextureScale("_DetailTex");
		}
		AdjustBackgroundToFillScreen();
	}

	void OnDestroy()
	{
		Destroy(_localMaterial);
	}

	void Update()
	{
		if (_orientation != Screen.orientation)
		{
			_orientation = Screen.orientation;
			AdjustBackgroundToFillScreen();
		}
	}

	void LateUpdate()
	{
		// Both layers share one normalized camera direction and differ only in speed and drift.
		// The detail offset is accumulated even when the material lacks _DetailTex, but it is only
		// applied when the property exists.
		Vector2 backgroundMovement = (_camera.position - oldCamPos).normalized;
		baseOffset += UpdateMovement(backgroundMovement, BaseSpeed, BaseHorizontalMovement, BaseVerticalMovement);
		detailOffset += UpdateMovement(backgroundMovement, DetailSpeed, DetailHorizontalMovement, DetailVerticalMovement);

		_localMaterial.SetTextureOffset("_MainTex", baseOffset);
		if (_localMaterial.HasProperty("_DetailTex"))
		{
			_localMaterial.SetTextureOffset("_DetailTex", detailOffset);
		}
		oldCamPos = _camera.position;
	}

	private Vector2 UpdateMovement(Vector2 cameraMovement, float speed, float horizontal, float vertical)
	{
		return (cameraMovement + new Vector2(horizontal, vertical)) * speed * Time.deltaTime;
	}

	private void AdjustBackgroundToFillScreen()
	{
		// Off mobile the screen is treated as landscape, so width always takes the longer side.
		ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		if (Application.isMobilePlatform) orientation = Screen.orientation;

		float width, height;
		switch (orientation)
		{
			case ScreenOrientation.Portrait:
			case ScreenOrientation.PortraitUpsideDown:
				width = Mathf.Min(Screen.width, Screen.height);
				height = Mathf.Max(Screen.width, Screen.height);
				break;
			case ScreenOrientation.Unknown:
			case ScreenOrientation.LandscapeLeft:
			case ScreenOrientation.LandscapeRight:
			case ScreenOrientation.AutoRotation:
			default:
				width = Mathf.Max(Screen.width, Screen.height);
				height = Mathf.Min(Screen.width, Screen.height);
				break;
		}

		// Example: a 1080x1920 portrait screen gives width 1080, height 1920 and ratio 0.5625. The
		// x scale then becomes 0.5625 times the start y scale, matching the screen's shape.
		float ratio = width / height;

		var newScale = _startBackgroundScale;
		newScale.x = newScale.y * ratio;
		_localTransform.localScale = newScale;

		for (int i = 0; i < _starParticleSystems.Length; i++)
		{
			var ps = _starParticleSystems[i];
			var boxShape = ps.shape;
			var emission = ps.emission;
			var curve = emission.rate;

			// Scales the emission rate by the new box area over the current box area, which keeps
			// star density constant. For example, a 10x10 box emitting 50 per second grown to
			// 17.8x10 emits 89. Clear then drops the stars that were placed in the old box.
			var factor = (newScale.x * newScale.y) / (boxShape.box.x * boxShape.box.y);
			curve.constant = curve.constant * factor;

			// The rate is a struct copy, so it must be assigned back to take effect.
			emission.rate = curve;
			boxShape.box = newScale;
			ps.Clear();
		}

		var newMain = _startMainTextureScale;
		newMain.x *= ratio;
		_localMaterial.SetTextureScale("_MainTex", newMain);
		if (_localMaterial.HasProperty("_DetailTex"))
		{
			var newDetail = _startDetailTextureScale;
			newDetail.x *= ratio;
			_localMaterial.SetTextureScale("_DetailTex", newDetail );
		}
	}

}
