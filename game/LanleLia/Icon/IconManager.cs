using System.Collections.Generic;
using UnityEngine;

namespace LanleLia.Icon
{
	/// <summary>The pad button icons by name ("Cross"...). The icon art is a blank placeholder sprite named after the button.</summary>
	public class IconManager
	{
		Dictionary<string, Sprite> icons = new Dictionary<string, Sprite>();

		public virtual Sprite GetIcon(string name)
		{
			// Each name gets one 1×1 sprite on its first request. Later calls return that same
			// object. A null name throws.
			if (!icons.TryGetValue(name, out Sprite icon))
			{
				icon = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
				icon.name = name;
				icons[name] = icon;
			}
			return icon;
		}
	}
}
