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

    private LineRenderer m_Bar;
    private float m_Angle;
    private float m_TargetAngle;

    private const float k_TiltAngle = 15f;
    private const float k_HalfLength = 1.5f;
    private const float k_HangHeight = 0.8f;

    private void Start()
    {
        GameObject bar_object = new GameObject("BalanceBar");
        bar_object.transform.parent = transform;
        bar_object.transform.localPosition = Vector3.zero;
        m_Bar = bar_object.AddComponent<LineRenderer>();
        m_Bar.material = bar_material;
        m_Bar.useWorldSpace = false;
        m_Bar.positionCount = 2;
        m_Bar.widthMultiplier = 0.15f * distance_between_sacks_scale;
        m_Bar.sortingOrder = 5;
        PlaceBeam();
    }

    public void StartAnimation()
    {
        if (balance_status == 1)
        {
            m_TargetAngle = k_TiltAngle;
        }
        else if (balance_status == 2)
        {
            m_TargetAngle = -k_TiltAngle;
        }
        else
        {
            m_TargetAngle = 0;
        }
    }

    private void Update()
    {
        m_Angle = Mathf.Lerp(m_Angle, m_TargetAngle, 5 * Time.deltaTime);
        PlaceBeam();
    }

    // A positive angle takes the left end down and the right end up; the sacks hang under the ends.
    private void PlaceBeam()
    {
        float half_length = k_HalfLength * distance_between_sacks_scale;
        float hang = k_HangHeight * distance_between_sacks_scale;
        Vector3 pivot = Vector3.up * hang;
        Vector3 arm = new Vector3(Mathf.Cos(m_Angle * Mathf.Deg2Rad), Mathf.Sin(m_Angle * Mathf.Deg2Rad)) * half_length;

        m_Bar.SetPosition(0, pivot - arm);
        m_Bar.SetPosition(1, pivot + arm);
        left_sack.transform.localPosition = pivot - arm + Vector3.down * hang;
        right_sack.transform.localPosition = pivot + arm + Vector3.down * hang;
    }
}
