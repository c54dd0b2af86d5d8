using UnityEngine;

/// <summary>
/// A pair scale: a beam (drawn with bar_material) holding two sacks; StartAnimation tips it to the heavier side.
/// </summary>
public class BalanceController : MonoBehaviour
{
    public int balance_status; // 0: level, 1: left side heavier, 2: right side heavier
    public Material bar_material;
    public float distance_between_sacks_scale = 1;
    public GameObject left_sack;
    public GameObject right_sack;

    private LineRenderer bar;
    private float angle;
    private float target_angle;

    private const float tilt_angle = 15f;
    private const float unscaled_half_length = 1.5f;
    private const float hang_height = 0.8f;

    private void Start()
    {
        GameObject bar_object = new GameObject("BalanceBar");
        bar_object.transform.parent = transform;
        bar_object.transform.localPosition = Vector3.zero;
        bar = bar_object.AddComponent<LineRenderer>();
        bar.material = bar_material;
        bar.useWorldSpace = false;
        bar.positionCount = 2;
        bar.widthMultiplier = 0.15f * distance_between_sacks_scale;
        bar.sortingOrder = 5;
        PlaceBeam();
    }

    public void StartAnimation()
    {
        if (balance_status == 1)
        {
            target_angle = tilt_angle;
        }
        else if (balance_status == 2)
        {
            target_angle = -tilt_angle;
        }
        else
        {
            target_angle = 0;
        }
    }

    private void Update()
    {
        angle = Mathf.Lerp(angle, target_angle, 5 * Time.deltaTime);
        PlaceBeam();
    }

    // A positive angle takes the left end down and the right end up; the sacks hang under the ends.
    private void PlaceBeam()
    {
        float half_length = unscaled_half_length * distance_between_sacks_scale;
        float hang = hang_height * distance_between_sacks_scale;
        Vector3 pivot = Vector3.up * hang;
        Vector3 arm = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * half_length;

        bar.SetPosition(0, pivot - arm);
        bar.SetPosition(1, pivot + arm);
        left_sack.transform.localPosition = pivot - arm + Vector3.down * hang;
        right_sack.transform.localPosition = pivot + arm + Vector3.down * hang;
    }
}
