public class AttendData
{
    private SecInt m_startDate = new SecInt(0);     // 전체 일정 시작일
    private SecInt m_endDate = new SecInt(0);       // 전체 일정 종료일
    private SecInt m_lastDate = new SecInt(0);      // 마지막으로 보상 받은 날짜
    private SecInt m_rewardCount = new SecInt(0);   // 보상 획득 횟수. 몰아서 받기도 가능하니, 횟수만 체크한다.
    
    public AttendData() {}

    // public

    public int startDate { get { return m_startDate.Data; } set { m_startDate.Data = value; } }
    public int endDate { get { return m_endDate.Data; } set { m_endDate.Data = value; } }
    public int lastDate { get { return m_lastDate.Data; } set { m_lastDate.Data = value; } }
    public int rewardCount { get { return m_rewardCount.Data; } set { m_rewardCount.Data = value; } }

    /// <summary>
    /// Zeroes all fields, so a new event starts with no claims.
    /// </summary>
    public void Reset() // 이벤트 종료시 호출
    {
        m_startDate.Data = 0;
        m_endDate.Data = 0;
        m_lastDate.Data = 0;
        m_rewardCount.Data = 0;
    }

    public bool isRewardEnable
    {
        get
        {
            if (CSVManager.Inst.attendInfo.Count == 0) // 출석 이벤트가 없으면 당연히 false
                return false;

            int today = Help.GetTodayDateUtc();

            // Only the first attendInfo row's start and end dates define the event window; the
            // bounds are inclusive.
            if (today < CSVManager.Inst.attendInfo[0].startDate || today > CSVManager.Inst.attendInfo[0].endDate) // 이벤트 일정이 오늘이 포함되지 않으면 false
                return false;

            // lastDate at or after today means today's reward is already taken.
            if (lastDate >= today) // 오늘이 이미 받은 날이면 false
                return false;

            // Claims are counted, not tied to calendar days, so missed days can be claimed later;
            // once the count reaches the number of attendInfo rows, no more rewards.
            if (rewardCount >= CSVManager.Inst.attendInfo.Count) // 보상획득 횟수가 출석정보 데이터 개수보다 같거나 크면 false
                return false;

            return true;
        }
    }
}
