/*
 * A Spell with type None that draws the shared empty-spell sprite.
 */
using UnityEngine;

public class EmptySpell : Spell{

	public EmptySpell()
	{
		type = SpellType.None;
	}

	public override Sprite SpellSprite()
	{
		return ResourceProvider.sharedInstance.emptySpellSprite;
	}


}
