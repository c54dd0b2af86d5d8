public class BalancePuzzleData
{
    public int balance_count;
    public Balance[] balances;
    public int answer; // id of the heaviest item
}
