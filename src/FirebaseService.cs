using UnityEngine;

/// <summary>
/// Lazy singleton; init and every analytics counter have empty bodies, so calls are safe to make
/// but record nothing.
/// </summary>
public class FirebaseService
{
    private static FirebaseService _instance;

    public static FirebaseService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FirebaseService();
            }

            return _instance;
        }
    }

    public void InitFirebase()
    {
    
    }

    // 스테이지 시작, 클리어시에 호출
    public void AnalyticsStageStart(int stage)
    {
    }

    /// <summary>
    /// Pairs with AnalyticsStageStart; success picks the clear or fail outcome.
    /// </summary>
    public void AnalyticsStageClear(bool success, int stage)
    {
    }
    
    // 연출효과권 사용개수
    public void AnalyticsBonusWeaponCounter()
    {
   
    }
    
    // 2배 재화 구매 개수
    public void AnalyticsGold2XCounter()
    {
        
    }
    
    // 연출효과권 보상형 재생 개수
    public void AnalyticsDanceRewardADCounter()
    {
    
    }
    
    // 일반 보상형 재생 개수
    public void AnalyticsRewardADUnlockItemCounter()
    {
    }
}
