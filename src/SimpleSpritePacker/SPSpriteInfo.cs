/*
 * Serializable pairing of a source asset with its packed sprite, sortable by display name.
 */
using UnityEngine;
using System;

namespace SimpleSpritePacker {
  [Serializable]
  public class SPSpriteInfo : IComparable<SPSpriteInfo> {
    public UnityEngine.Object source;
    public Sprite targetSprite;

    /// <summary>
    /// Prefers the packed sprite's name, then the source's name, else an empty string.
    /// </summary>
    public string name {
      get {
        if (targetSprite != null)
          return targetSprite.name;
        if (source != null)
          return source.name;
        return string.Empty;
      }
    }

    public Vector2 sizeForComparison {
      get {
        // A Texture2D source gives its pixel width and height and a Sprite source its rect size; a
        // source of any other type yields zero without consulting targetSprite.
        if (source != null) {
          if (source is Texture2D)
            return new Vector2((source as Texture2D).width, (source as Texture2D).height);
          if (source is Sprite)
            return (source as Sprite).rect.size;
        }
        else if (targetSprite != null)
          return targetSprite.rect.size;
        return Vector2.zero;
      }
    }

    public int CompareTo(SPSpriteInfo other) {
      return name.CompareTo(other.name);
    }
  }
}
