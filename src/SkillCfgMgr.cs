/// <summary>
/// Skill lookups over the item config.
/// </summary>
public class SkillCfgMgr
{
    /// <summary>
    /// Returns the skill's item, or null when the id is not a skill.
    /// </summary>
    public ItemInfo GetData(uint itemId)
    {
        ItemInfo info = ItemSystem.instance.GetItemInfo(itemId);
        if (info != null && info.pSkillCfg != null)
        {
            return info;
        }

        return null;
    }
}
