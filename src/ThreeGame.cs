using UnityEngine;

/// <summary>
/// Cups and a ball: the cup at start holds the ball, then pairs of cups swap places one swap per wait_time.
/// </summary>
public class ThreeGame
{
    public int cup_count;
    public int start;
    public float wait_time;
    public int iterations;
    public int[] swap_array; // pairs of cup indices, one pair a swap
    public bool shuffle_finished = false;

    private const float shuffle_time = 3f;

    public ThreeGame(int _cup_count, int _start, float _wait_time)
    {
        cup_count = _cup_count;
        start = _start;
        wait_time = _wait_time;
        iterations = cup_count < 2 ? 0 : Mathf.CeilToInt(shuffle_time / wait_time);

        swap_array = new int[2 * iterations];
        for (int i = 0; i < iterations; i++)
        {
            int first = Random.Range(0, cup_count);
            int second = (first + Random.Range(1, cup_count)) % cup_count;
            swap_array[2 * i] = first;
            swap_array[2 * i + 1] = second;
        }
    }
}
