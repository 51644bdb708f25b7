using UnityEngine;

public interface IHeroAnimtor
{
    /// <summary>
    /// Takes no arguments and returns nothing; it works on the implementer's own animator state.
    /// </summary>
    void SetAnimatorControl();

    /// <summary>
    /// 设置技能数据
    /// </summary>
    void SetSkillData();

    /// <summary>
    /// 获取当前状态下的帧数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    FrameData GetCurrentFrameData(int id);

    /// <summary>
    /// 检查是否有目标
    /// </summary>
    void CheckNullTarget();
}
