/*
 * A subclass of SpriteRoot that adds no members of its own.
 */
using UnityEngine;

public class SimpleSprite : SpriteRoot
{
}
