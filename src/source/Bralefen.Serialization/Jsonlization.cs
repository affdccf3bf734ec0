using System;
using System.Text.Json.Nodes;

namespace Bralefen.Serialization
{
	public static class Jsonlization
	{
		// fills value from root[key]; false when the key is missing or does not fit
		public static bool SimpleDejsonlize<T>(JSONObject root, string key, ref T value)
		{
			try
			{
				JsonNode node = root.node[key];
				if (null == node)
				{
					return false;
				}
				value = (T)JsonlizationInfo.FromNode(node, value, typeof(T));
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
