/*
 * Plain stat record for an enemy level; the constructor copies its six arguments straight into the
 * fields.
 */
using UnityEngine;

public class Enemy { 

	public int mLevel;
	public float mAttack;
	public float mHp;
	public float mDefen;
	public float mRange;
	public int mPrice;
	
	public Enemy ( int level, float attack, float hp, float def, float rang, int price) {
		mLevel  = level;
		mAttack = attack;
		mHp 	= hp;
		
		mDefen  = def;
		mRange  = rang;
		mPrice  = price;
		
	}
}
