/*
 * Spawns pooled platform pieces end to end along z up to maxPlatform. While the player moves, it
 * bends the world by easing a shader offset on several materials toward randomly picked curve
 * vectors. It also fades the platform color to a random palette entry each time the score reaches
 * a new multiple of ten. Active places a piece at lastPosition and advances that position by the
 * piece's size. Deactivate lowers the count, which lets Update spawn a replacement.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour
{
	/// <summary>
	/// This starts at -1, so a score of 0 already counts as a new multiple of ten and triggers a
	/// fade.
	/// </summary>
	int lastScore = -1;

	public float curveChangeInterval = 5f;
	public float colorChangeDuration = 0.3f;

	public ObjectPool platformPool;
	public int maxPlatform;
	public int currentPlatform;
	public Vector3 lastPosition;
	public ObjectPool effectPool;
	public Material platformMaterial;
	public Color[] platformColors;
	private Color currentPlatformColor;
	public Vector3[] curves;
	public Material[] materialsToCurve;
	private float deltaTimeForCurve = 0, deltaTimeForColor = 0;
	private int randomCurveIndex, randomColorIndex;
	private int offsetPid, colorPid;
	private Vector3 currentCurve;
	private bool isToChangeColor = false;

	void Start ()
	{
		PurchaseManager.Instance.SetLastSavedCharacterToGamePlay ();

		offsetPid = Shader.PropertyToID("_QOffset");
		colorPid = Shader.PropertyToID("_Color");
		currentPlatformColor = platformMaterial.GetColor(colorPid);

		for (int i = 0, length = materialsToCurve.Length; i < length;i++) {
			materialsToCurve[i].SetVector(offsetPid, Vect.zero);
		}

		randomCurveIndex = Random.Range(0, curves.Length);
		randomColorIndex = Random.Range(0, platformColors.Length);

		// Reads back the offset that was just reset, so the first curve blend starts from that
		// value.
		currentCurve = materialsToCurve[0].GetVector(offsetPid);
	}
	
	void Update ()
	{
		// Only one missing piece is filled per frame.
		if (currentPlatform < maxPlatform) {
			Active();
		}

		if (GlobalData.isInGamePlay && Controllers.self.playerController.isToMove) {
			if (deltaTimeForCurve < 1f) {
				// With an interval of 5, the blend goes from 0 to 1 in about five seconds of
				// movement.
				deltaTimeForCurve += Time.deltaTime / curveChangeInterval;
				for (int i = 0, length = materialsToCurve.Length; i < length; i++)
					materialsToCurve [i].SetVector (offsetPid, Vector3.Lerp (currentCurve, curves [randomCurveIndex], deltaTimeForCurve));
			} else {
				// Once the blend ends, the reached offset becomes the new start and a new target
				// is drawn.
				currentCurve = materialsToCurve [0].GetVector (offsetPid);
				randomCurveIndex = Random.Range (0, curves.Length);
				deltaTimeForCurve = 0f;
			}
		}

		if (isToChangeColor) {
			if (deltaTimeForColor < 1f) {
				// With a duration of 0.3, a fade takes about 0.3 seconds.
				deltaTimeForColor += Time.deltaTime / colorChangeDuration;
			
				platformMaterial.SetColor (colorPid, Color.Lerp (currentPlatformColor, platformColors [randomColorIndex], deltaTimeForColor));
			} else {

				isToChangeColor = false;
				currentPlatformColor = platformMaterial.GetColor (colorPid);
				randomColorIndex = Random.Range (0, platformColors.Length);
				deltaTimeForColor = 0f;
			}
		}

		// Comparing with lastScore stops one score from restarting the fade on every frame.
		if (lastScore != ScoreManager.score && ScoreManager.score % 10 == 0) {

			lastScore = ScoreManager.score;
			isToChangeColor = true;
		}
	}

	public void Active()
	{
		GameObject platformObj = GetPlatform();
		PlatformSetView platform = platformObj.GetComponent<PlatformSetView>();
		platformObj.transform.localPosition = lastPosition;	
		platformObj.SetActive(true);
		// The next piece starts where this one ends, so a piece at z 10 with size 5 puts the next
		// at z 15.
		lastPosition.z += platform.size;	
		currentPlatform ++;
	}

	public void Deactivate(GameObject platformObj)
	{
		platformObj.SetActive (false);
		currentPlatform --;	
	}

	public GameObject GetPlatform() {
		// Below a score of 15 only the first three prefabs are used, so the pool needs at least
		// three.
		if (ScoreManager.score < 15)
			return platformPool.Pool(platformPool.prefabs[Random.Range(0, 3)]);
		return platformPool.Pool(platformPool.prefabs[Random.Range(0, platformPool.prefabs.Length)]);
	}
}
