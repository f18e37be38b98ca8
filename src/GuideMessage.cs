/*
 * Routes guidance-stage server events to the game logic, the gemstone manager and the guidance UI
 * through one eagerly created instance. Gem lists are kept in AllStones and sent as a full
 * refresh. Combat, death, eat and upgrade events are passed on unchanged. Eaten gems are hidden in
 * GemstoneManager before the UI is told.
 */
using UnityEngine;

public class GuideMessage
{
    static readonly GuideMessage s_Insance = new GuideMessage();
    public gemstonedata[] AllStones { get; set; }

    public static GuideMessage Instance
    {
        get { return s_Insance; }
    }

    public void RefreshGemstone(gemstonedata[] lst)
    {
        if (lst == null || lst.Length == 0)
        {
            // A null or empty list keeps the previous AllStones and leaves existing gems
            // untouched.
            return;
        }
        AllStones = lst;
        GemstoneManager.Instance().UpdateGemstoneLst(lst, 0);
    }

    public void DealBlood(ZalviTix.s2c_updateblood msg)
    {
        CoreGame.Instance.GameLogicInstance.UpdateCarLiftData(msg.taget_userid,msg.vauleHp,msg.valueMp,msg.isBuff);
    }

    public void UseSkill(ZalviTix.s2c_syn_release_skill msg)
    {
        CoreGame.Instance.GameLogicInstance.UseSkill(msg.userid, msg.skillid);
    }

    public void BeAttack(ZalviTix.s2c_syn_beattack msg)
    {
        CoreGame.Instance.GameLogicInstance.BeAttack(msg.userid, msg.skillid);
        UIGuidanceMgr.Instance.OnSkillBeAttack(msg);
    }

    public void Die(int playerid)
    {
        CoreGame.Instance.GameLogicInstance.CarDie(playerid,null);
        UIGuidanceMgr.Instance.OnTargetDie(playerid);
    }

    public void DeleteStone(int stoneid)
    {
        GemstoneManager.Instance().DeleteGemstoneItem(stoneid);
        UIGuidanceMgr.Instance.OnRandomRefreshGem(stoneid);
    }

    public void OnEatBlueGemstone(int _skillId1, int valueMp)
    {

        // The skill config is looked up only when the id changes; lastskillId starts at 0, so a
        // first call with id 0 leaves skillConfig null and never notifies.
        if (lastskillId != _skillId1)
        {
            skillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(_skillId1);
            lastskillId = _skillId1;
        }

        // Fires once the reported value reaches the config's cdtime, e.g. cdtime 5 and valueMp 5.
        if(skillConfig != null && valueMp >= skillConfig.cdtime)
        {
            UIGuidanceMgr.Instance.OnEatBlueGemstone();
        }
    }

    public void OnEatGemstoneExp(int level)
    {
        UIGuidanceMgr.Instance.OnGemstoneExpFinish(level);
        UIGuidanceMgr.Instance.UpdateSkillUpgrade(level);
    }

    public void OnSkillUpgrade()
    {
        UIGuidanceMgr.Instance.OnSkillUpgradeFinish();
    }

    public void OnReleaseSkillsFinish()
    {
        UIGuidanceMgr.Instance.OnReleaseSkillsFinish();
    }

    #region customLogic
    private int lastskillId;
    private SkillConfig skillConfig;
    private int hurtValue=0; //occur skilled damage

    public void SetHurtValue(int value)
    {
        hurtValue = value;
    }
    public int SkillHurtValue()
    {
        return hurtValue;
    }

    #endregion
}
