using UnityEngine;

/// <summary>
/// Plain stat record of a hero or ninja. mRange is in hundredths of a world unit and mCrit is the
/// crit chance from 0 to 1.
/// </summary>
public class Player { 

	public int mLevel;
	public float mAttack;
	public float mHp;
	public float mDefen;
	public float mRange;
	public float mAttackSpeed;
	public float mCrit;
	
	public Player ( int level, float attack, float hp, float def, float rang, float attackSpeed, float crit) {
		mLevel  = level;
		mAttack = attack;
		mHp 	= hp;
		
		mDefen  = def;
		mRange  = rang;
		mAttackSpeed = attackSpeed;
		mCrit   = crit;
		
	}
}
