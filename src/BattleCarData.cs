/*
 * Holds one car's battle state: identity, team, part ids, position, stats and skills, plus the
 * scene GameObject that shows it. SetBattleCarLst fills the data from a battledata record, while
 * the entity is attached and destroyed separately.
 */
using System;
using UnityEngine;

public class BattleCarData
{
	public int playerid;

	public int carid;

	public int ai;

	public uint usernamelength;

	public string username;

	public float pos_x;

	public float pos_z;

	public int angle;

	public int ownerid;

	public int roleid;

	public int engineid;

	public int ballonid;

	public int accelerateid;

	public int decorateid;

	public int headdressid;

	public int team;

	public int hp;

	public int mp;

	public int maxhp;

	public int maxmp;

	public int maxspeed;

	public int exp;

	public int level;

	public int SprintRange;

	public int BulletHurtRange;

	public int SkillAttackRange;

	public float SkillCDTime;

	public uint cnt;

	public int[] skills;

	public GameObject entity;

	public int _resurrectionCount;

	public int basespeed;

	public void SetBattleCarEntity(GameObject obj)
	{
		entity = obj;
	}

	public void DeleteCarEntity()
	{
		// Destroys the object at once rather than at the end of the frame, then clears the field
		// so the entity reads as null afterward.
		UnityEngine.Object.DestroyImmediate (entity);
		entity = null;
	}

	public void SetBattleCarLst(battledata item)
	{
		ai = item.ai;
		angle = item.angle;
		ballonid = item.ballonid;
		accelerateid = item.accelerateid;
		decorateid = item.decorateid;
		carid = item.carid;
		engineid = item.engineid;
		headdressid = item.headdressid;
		exp = item.exp;
		level = item.level;
		// Current hp and mp start at their maxima. maxspeed, cnt, usernamelength and
		// _resurrectionCount are not set here, and skills shares the item's array rather than
		// copying it.
		hp = item.maxhp;
		mp = item.maxmp;
		maxhp = item.maxhp;
		maxmp = item.maxmp;
		ownerid = item.ownerid;
		pos_x = item.pos_x;
		pos_z = item.pos_z;
		roleid = item.roleid;
		skills = item.skills;
		basespeed = item.speed;
		team = item.team;
		playerid = item.playerid;
		username = item.username;
		SprintRange = item.SprintRange;
		SkillCDTime = item.SkillCDTime;
		BulletHurtRange = item.BulletHurtRange;
		SkillAttackRange = item.SkillAttackRange;
	}
}
