public class CardGame
{
    public int card_count;         // pairs of cards
    public float moving_frequency; // card swaps after each found pair
}
