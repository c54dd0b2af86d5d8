/*
 * A ScrollRect subclass that adds nothing, so it behaves exactly as ScrollRect.
 */
using UnityEngine.UI;

namespace Rewarded_Runtime_Task
{
    public class ScrollRectNested : ScrollRect
    {
    }
}
