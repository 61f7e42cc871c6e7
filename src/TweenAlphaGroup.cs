/*
 * These components fade the alpha of UI and rendered objects under a GameObject. AlphaGroup and
 * TweenAlphaGroup both walk every transform in their hierarchy, including inactive ones, and ask
 * TweenAlphaGroupNode.Cache for a node on each. They then push one alpha to all nodes: AlphaGroup
 * when its public alpha changes, and TweenAlphaGroup on each tween update, using a value lerped
 * between from and to. Each node writes only to the first alpha target it found on its own object.
 * AnimatedAlpha and AnimatedColor copy a field to their object's CanvasRenderer or CanvasGroup
 * every LateUpdate, in edit mode too.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlphaGroup : MonoBehaviour
{
	public float m_Alpha = 1.0f;
	/// <summary>
	/// Holds the last alpha pushed to the nodes; because it starts at 1, an m_Alpha left at 1 sends
	/// nothing at startup.
	/// </summary>
	private float m_CurAlpha = 1.0f;
	private List<TweenAlphaGroupNode> m_List = new List<TweenAlphaGroupNode>();

	void Start()
	{
		Cache();
	}

	void Update ()
	{
		// Pushes only when the value has changed, so nodes are left alone while m_Alpha stays the
		// same; factor is passed as 1.
		if (m_CurAlpha != m_Alpha)
		{
			for (int i = 0; i < m_List.Count; i++)
			{
				m_List[i].SetAlpha(m_Alpha, 1.0f);
			}
			m_CurAlpha = m_Alpha;
		}
	}

	private void Cache()
	{
		// Passing true includes inactive children, and the result also contains this object's own
		// transform.
		Transform[] transforms = gameObject.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < transforms.Length; ++i)
		{
			TweenAlphaGroupNode n = TweenAlphaGroupNode.Cache(transforms[i]);
			if (n != null)
			{
				m_List.Add(n);
			}
		}
	}
}

[ExecuteInEditMode]
public class AnimatedAlpha : MonoBehaviour
{
	private CanvasRenderer mCanvasRenderer;
	private CanvasGroup mCanvasGroup;
	[Range(0f, 1f)] public float alpha = 1f;

	/// <summary>
	/// Applies alpha at once so the value shows as soon as the component is enabled, not only after
	/// the next LateUpdate.
	/// </summary>
	private void OnEnable () { mCanvasRenderer = GetComponent<CanvasRenderer>(); mCanvasGroup = GetComponent<CanvasGroup>(); LateUpdate(); }

	void LateUpdate ()
	{
		if (mCanvasRenderer != null) mCanvasRenderer.SetAlpha(alpha);
		if (mCanvasGroup != null) mCanvasGroup.alpha = alpha;
	}
}

[ExecuteInEditMode, RequireComponent(typeof(CanvasRenderer))]
public class AnimatedColor : MonoBehaviour
{
	private CanvasRenderer mCanvasRenderer;
	public Color color = Color.white;

	private void OnEnable () { mCanvasRenderer = GetComponent<CanvasRenderer>(); LateUpdate(); }

	void LateUpdate () { mCanvasRenderer.SetColor(color); }
}

[AddComponentMenu("NGUI/Tween/Tween Alpha Group")]
public class TweenAlphaGroup : UITweener
{
	/// <summary>
	/// The node list is built once, on the first OnUpdate, so children added later are not picked
	/// up.
	/// </summary>
	private bool m_Cached = false;
	[Range(0.0f, 1.0f)] public float from = 1f;
	[Range(0.0f, 1.0f)] public float to = 1f;

	private List<TweenAlphaGroupNode> m_List = new List<TweenAlphaGroupNode>();

	private void Cache()
	{
		m_Cached = true;

		Transform[] transforms = gameObject.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < transforms.Length; ++i)
		{
			TweenAlphaGroupNode n = TweenAlphaGroupNode.Cache(transforms[i]);
			if (n != null)
			{
				m_List.Add(n);
			}
		}
	}

	/// <summary>
	/// Tween's update function -- used when updating as a standalone entity: via Update() and ignoring time scale.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished)
	{
		if (!m_Cached)
		{
			Cache();
		}

		// Mathf.Lerp clamps factor to 0..1; with from 1, to 0 and factor 0.25, value is 0.75.
		float value = Mathf.Lerp(from, to, factor);
		for (int i = 0; i < m_List.Count; i++)
		{
			m_List[i].SetAlpha(value, factor);
		}
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenAlphaGroup Begin (GameObject go, float duration, float from, float to)
	{
		TweenAlphaGroup comp = UITweener.Begin<TweenAlphaGroup>(go, duration);
		comp.from = from;
		comp.to = to;

		// A duration of zero or less calls Sample with 1 and the finished flag, then disables the
		// tweener so Unity stops updating it.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	static public TweenAlphaGroup Begin(GameObject go, float delay, float duration, float from, float to)
	{
		TweenAlphaGroup comp = UITweener.Begin<TweenAlphaGroup>(go, delay, duration);
		comp.from = from;
		comp.to = to;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenAlphaGroupNode : MonoBehaviour
{
	/// <summary>
	/// When set, this node ignores every SetAlpha call.
	/// </summary>
	public bool m_AlphaBlock = false;
	private CanvasRenderer m_CanvasRenderer = null;
	private CanvasGroup m_CanvasGroup = null;
	private SpriteRenderer m_SpriteRenderer = null;
	private Material m_Material = null;
	private ParticleSystem m_ParticleSystem = null;
	public float m_AlphaScale = 1.0f;

	public void SetAlpha(float value, float factor)
	{
		if (m_AlphaBlock)
		{
			return;
		}

		// Scales before clamping: a value of 0.8 with m_AlphaScale 0.5 gives 0.4, and a scale of 2
		// caps the result at 1.
		value = Mathf.Clamp01(value * m_AlphaScale);
		// Writes only one target, in the same priority order that Cache uses to look for
		// components.
		if (m_CanvasRenderer != null)
		{
			m_CanvasRenderer.SetAlpha(value);
		}
		else if (m_CanvasGroup != null)
		{
			m_CanvasGroup.alpha = value;
		}
		else if (m_SpriteRenderer != null)
		{
			if (m_SpriteRenderer.material != null)
			{
				SetMaterialAlpha(m_SpriteRenderer.material, value, m_SpriteRenderer.gameObject);
			}
			else
			{
				Color c = m_SpriteRenderer.color;
				c.a = value;
				m_SpriteRenderer.color = c;
			}
		}
		else if (m_ParticleSystem != null)
		{
			// Reads the live particles, rewrites the alpha of each start color and writes them
			// back; a value of 0.5 gives byte 127 after truncation.
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[m_ParticleSystem.particleCount];
			m_ParticleSystem.GetParticles(particles);
			for (int i = 0; i < particles.Length; ++i)
			{
				Color32 col = particles[i].startColor;
				col.a = (byte)(value * 255);
				particles[i].startColor = col;
			}
			m_ParticleSystem.SetParticles(particles, particles.Length);
		}
		else if (m_Material != null)
		{
			SetMaterialAlpha(m_Material, value, null);
		}
	}

	private void SetMaterialAlpha(Material mat, float value, GameObject go)
	{
		// _Color wins over _TintColor; a material with neither is left unchanged, and the error is
		// logged only when a GameObject is passed, as for sprite renderers.
		if (mat.HasProperty("_Color"))
		{
			Color c = mat.color;
			c.a = value;
			mat.color = c;
		}
		else if (mat.HasProperty("_TintColor"))
		{
			Color c = mat.GetColor("_TintColor");
			c.a = value;
			mat.SetColor("_TintColor", c);
		}
		else if (go != null)
		{
			Debug.LogErrorFormat("TweenAlphaGroup.AlphaNode.value.set: Node {0} Material Error: ", go.name);
		}
	}

	public static TweenAlphaGroupNode Cache(Transform tran)
	{
		// Reuses an existing node or adds one, then keeps the first target found: CanvasRenderer,
		// CanvasGroup, SpriteRenderer, ParticleSystem, then a Renderer's material.
		TweenAlphaGroupNode n = tran.GetComponent<TweenAlphaGroupNode>();
		if (n == null)
		{
			n = tran.gameObject.AddComponent<TweenAlphaGroupNode>();
		}
		n.m_CanvasRenderer = tran.GetComponent<CanvasRenderer>();
		if (n.m_CanvasRenderer != null)
		{
			return n;
		}

		n.m_CanvasGroup = tran.GetComponent<CanvasGroup>();
		if (n.m_CanvasGroup != null)
		{
			return n;
		}

		n.m_SpriteRenderer = tran.GetComponent<SpriteRenderer>();
		if (n.m_SpriteRenderer != null)
		{
			return n;
		}

		n.m_ParticleSystem = tran.GetComponent<ParticleSystem>();
		if (n.m_ParticleSystem != null)
		{
			return n;
		}

		Renderer renderer = tran.GetComponent<Renderer>();
		if (renderer != null)
		{
			n.m_Material = renderer.material;
			return n;
		}

		// A transform with none of these targets has its node destroyed and gets null back, so
		// callers skip it.
		Object.Destroy(n);
		return null;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
