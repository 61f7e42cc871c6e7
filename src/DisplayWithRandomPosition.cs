/*
 * Each time the component is enabled, a coroutine shows a target at a random spot in the camera
 * view, restarts its child particle systems and fades it in and out with alpha tweens, optionally
 * giving it a random drift speed or rotation. Play fixes the timing once, then each pass waits the
 * delay, repositions, fades in, waits for the fade-out window, fades out and idles for the rest of
 * the interval. Update moves the target by the speed RandomMove chose. The pass repeats only while
 * m_IsLoop is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisplayWithRandomPosition : MonoBehaviour
{
	public GameObject m_Target;
	public float      m_RandomTimeInterval = 1;
	public float      m_DisplayDuration = 1;
	public bool       m_IsLoop;
	public float      m_DelayTime;

	public float 	  m_AppearAlphaTime;
	public float      m_AppearStartAlpha;
	public float      m_AppearEndAlpha = 1;

	public float      m_DisappearAlphaTime;
	public float      m_DisappearStartAlpha = 1;
	public float      m_DisappearEndAlpha;

	public bool       m_IsRandomMove;
	public Vector3    m_SpeedMin = Vector3.zero;
	public Vector3    m_SpeedMax = Vector3.zero;
	private Vector3    m_Speed = Vector3.zero;

	public bool       m_IsRandomRotation;
	public Vector3    m_RotationMin = Vector3.zero;
	public Vector3    m_RotationMax = Vector3.zero;


	void Start () 
	{
	}

	void Update () 
	{
		if (m_IsRandomMove) {
			m_Target.transform.localPosition = m_Target.transform.localPosition + m_Speed * Time.deltaTime;
		}
	}

	void OnEnable()
	{
		StartCoroutine (Play ());
	}

	IEnumerator Play()
	{
		if (m_Target == null) {
			m_Target = gameObject;
		}
		// Display time is stretched to fit both fades plus 0.1 s, e.g. fades of 0.5 and 0.8 with a
		// duration of 1 give 1.4.
		if (m_DisplayDuration < m_AppearAlphaTime + m_DisappearAlphaTime) {
			m_DisplayDuration = m_AppearAlphaTime + m_DisappearAlphaTime + 0.1f;
		}
		// Idle time for the rest of each cycle: interval 5, duration 1.4 and delay 1 leave 2.6; a
		// negative result becomes zero.
		float leftTime = m_RandomTimeInterval - m_DisplayDuration - m_DelayTime;
		if (leftTime < 0) {
			leftTime = 0;
		}

		var particleSystemComponents = m_Target.GetComponentsInChildren<ParticleSystem> (true);
		do {
			// Records whether this pass waited; if not, one frame is yielded so a looping pass
			// without waits does not repeat within a single frame.
			bool isYield = false;
			if (m_DelayTime > 0) {
				isYield = true;
				yield return new WaitForSeconds (m_DelayTime);
			}

			if (!m_Target.activeSelf) {
				m_Target.SetActive (true);
			}
			Vector3 pos = SingletonMonoBehaviour<CameraManager>.Instance.GetRandomPositionInCameraView ();
			pos.z = m_Target.transform.position.z;
			m_Target.transform.position = pos;

			if (m_IsRandomMove) {
				RandomMove ();
			}
			// When both options are set this runs second and replaces the facing rotation
			// RandomMove set.
			if (m_IsRandomRotation) {
				RandomRotation ();
			}

			if (particleSystemComponents!=null && particleSystemComponents.Length > 0) {
				for (int i = 0; i < particleSystemComponents.Length; i++) {
					var particleSystem = particleSystemComponents [i]; 
					particleSystem.Clear();
					particleSystem.time = 0;
					if (particleSystem.gameObject.activeInHierarchy) {
						particleSystem.Play();
					}
					// Particle fade-out starts together with the alpha fade-out, display duration
					// minus fade time from now.
					if (m_DisappearAlphaTime > 0) {
						float delayTime = m_DisplayDuration - m_DisappearAlphaTime;
						ParticleFadeoutByCount.Begin (particleSystem.gameObject, delayTime, m_DisappearAlphaTime);
					}
				}
			}

			if (m_AppearAlphaTime > 0) {
				TweenAlphaGroup.Begin (m_Target, m_AppearAlphaTime, m_AppearStartAlpha, m_AppearEndAlpha);
			}
			if (m_DisappearAlphaTime > 0) {
				isYield = true;
				yield return new WaitForSeconds (m_DisplayDuration - m_DisappearAlphaTime);
				TweenAlphaGroup.Begin (m_Target, m_DisappearAlphaTime, m_DisappearStartAlpha, m_DisappearEndAlpha);
				yield return new WaitForSeconds (m_DisappearAlphaTime);
			}
			if (leftTime > 0) {
				isYield = true;
				yield return new WaitForSeconds (leftTime);
			}
			if(!isYield) {
				yield return null;
			}
		}while(m_IsLoop);
	}

	void RandomMove()
	{
		m_Speed.x = Random.Range (m_SpeedMin.x, m_SpeedMax.x);
		m_Speed.y = Random.Range (m_SpeedMin.y, m_SpeedMax.y);
		m_Speed.z = Random.Range (m_SpeedMin.z, m_SpeedMax.z);

		// The target is turned about Z to face along its drift direction.
		float angle = MathTools.GetVectorAngleWithXAxis (m_Speed);
		m_Target.transform.localRotation = Quaternion.Euler (0, 0, angle);
	}

	void RandomRotation()
	{
		float rotX = Random.Range (m_RotationMin.x, m_RotationMax.x);	
		float rotY = Random.Range (m_RotationMin.y, m_RotationMax.y);	
		float rotZ = Random.Range (m_RotationMin.z, m_RotationMax.z);	
		m_Target.transform.localRotation = Quaternion.Euler (rotX, rotY, rotZ);
	}
}
