/*
 * Draws a sprite as a unit quad through a MeshFilter and MeshRenderer, which are found or added on
 * enable, also in edit mode. PostRender rebuilds the quad with the sprite's outer UVs and assigns
 * either a renderer copy of the given material carrying the sprite texture, or a shared
 * Sprites/Default material per texture. OnDisable detaches the mesh and material.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Sprites;

[ExecuteInEditMode]
public class MySpriteRenderer : MonoBehaviour
{
	/// <summary>
	/// Keyed by texture instance ID, so during play sprites from one texture share one material.
	/// </summary>
	static Dictionary<int,Material> m_DictMaterial = new Dictionary<int, Material>();

	public Sprite      m_Sprite;
	public Material    m_Material;
	[HideInInspector]
	public Color      m_Color = Color.white;

	MeshRenderer         m_Render;
	MeshFilter           m_Filter;
	Mesh                 m_Mesh;
	Material             m_MaterialInstance;
	void Start ()
	{
	}	
	
	void Update ()
	{
	}

	void OnEnable()
	{
		if (m_Filter == null) {
			m_Filter = gameObject.GetComponent<MeshFilter> ();
			if (m_Filter == null) {
				m_Filter = gameObject.AddComponent<MeshFilter>();
			}
		}
		if (m_Render == null) {
			m_Render = gameObject.GetComponent<MeshRenderer>();
			if (m_Render == null) {
				m_Render = gameObject.AddComponent<MeshRenderer>();
			}
		}
		PostRender ();
	}

	void OnDisable () 
	{
		if (m_Filter != null) {
			m_Filter.mesh  = null;
		}
		if (m_Render != null) {
			m_Render.material = null;
		}
	}
	
	void OnDestroy () 
	{
	}	

	public void PostRender()
	{
		// Relies on OnEnable having set m_Render first.
		if (m_Sprite == null)
		{
			m_Render.enabled = false;
			return;
		}
		m_Render.enabled = true;
		float hwidth = 0.5f;
		Vector3 p0 = new Vector3(-hwidth, -hwidth);
		Vector3 p1 = new Vector3(-hwidth, hwidth);
		Vector3 p2 = new Vector3(hwidth, hwidth);
		Vector3 p3 = new Vector3(hwidth, -hwidth);
		Vector3[] vertices = { p0, p1, p2, p3 };

		// Outer UV holds the sprite's min corner in x,y and max corner in z,w; the UVs follow the
		// vertex order bottom-left, top-left, top-right, bottom-right.
		Vector4 outerUV = DataUtility.GetOuterUV(m_Sprite);
		Vector2 uv00 = new Vector2(outerUV.x, outerUV.y);
		Vector2 uv01 = new Vector2(outerUV.x, outerUV.w);
		Vector2 uv11 = new Vector2(outerUV.z, outerUV.w);
		Vector2 uv10 = new Vector2(outerUV.z, outerUV.y);
		Vector2[] uv = { uv00, uv01, uv11, uv10 };

		int[] triangles = { 0, 1, 2, 2, 3, 0 };
		// One mesh per renderer, rebuilt on each call.
		if (m_Mesh == null)
		{
			m_Mesh = new Mesh();
		}
		Mesh mesh = m_Mesh;
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		m_Filter.mesh = mesh;

		// The instance made by the last call goes before the material is set again.
		if (m_MaterialInstance != null)
		{
			Destroy(m_MaterialInstance);
		}
		//设置材质
		if (m_Material != null)
		{
			m_Render.material = m_Material;
			// Reading material back yields the renderer's own instance, kept so the next call can
			// destroy it before replacing it.
			m_MaterialInstance = m_Render.material;
			m_MaterialInstance.mainTexture = m_Sprite.texture;
		}
		else
		{
			m_Render.material = GetMaterial(m_Sprite);
		}	
	}
	   
	void Destroy(Object obj)
	{
		Object.Destroy(obj);
	}

	
	public static Material GetMaterial(Sprite sprite)
	{
		if (sprite == null)
		{
			return null;
		}
		// Outside play mode a new uncached material is returned on each call.
		if (!Application.isPlaying)
		{
			Shader shader = Shader.Find("Sprites/Default");
			return new Material(shader) { mainTexture = sprite.texture };
		}
		int textureID = sprite.texture.GetInstanceID();
		if (m_DictMaterial.ContainsKey(textureID))
		{
			return m_DictMaterial[textureID];
		}
		Shader shaderFind = Shader.Find("Sprites/Default");
		Material mat = new Material(shaderFind);
		mat.mainTexture = sprite.texture;
		m_DictMaterial.Add(textureID, mat);
		return mat;
	}
}
