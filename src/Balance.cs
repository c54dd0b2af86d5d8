public class Balance
{
    public int status; // 0: level, 1: left side heavier, 2: right side heavier
    public int left_sack_count;
    public int right_sack_count;
    public int[] left_sack; // item ids, 1-based
    public int[] right_sack;
}
