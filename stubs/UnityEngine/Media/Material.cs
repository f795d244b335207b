// Stand-in for Unity's Material and Shader: a material keeps the values set on it by name; shaders are names only.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}

		// Global shader values are read only by shaders, which do not run here.
		public static void SetGlobalTexture(string propertyName, Texture tex)
		{
		}
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, object> values = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		// Unity 4 compiles the shader source; here the shader only gets the quoted name.
		public Material(string contents)
		{
			shader = Shader.Find(contents.Split('"')[1]);
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			values = new Dictionary<string, object>(source.values);
		}

		public Color color
		{
			get { return Get("_Color", new Color()); }
			set { SetColor("_Color", value); }
		}

		T Get<T>(string name, T unset)
		{
			object v;
			return values.TryGetValue(name, out v) ? (T)v : unset;
		}

		// Texture tiling is (1, 1) until set, as in Unity.
		public Vector2 GetTextureScale(string propertyName)
		{
			return Get(propertyName + "_ST", new Vector2(1, 1));
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			values[propertyName + "_ST"] = scale;
		}

		public void SetColor(string propertyName, Color color)
		{
			values[propertyName] = color;
		}

		public void SetFloat(string propertyName, float value)
		{
			values[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			values[propertyName] = texture;
		}

		// Selects a pass for GL drawing, which draws nothing here.
		public bool SetPass(int pass)
		{
			return true;
		}
	}
}
