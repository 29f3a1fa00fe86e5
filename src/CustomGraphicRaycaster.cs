/*
 * A GraphicRaycaster whose sortOrderPriority is the public priority field instead of the base
 * value, so each canvas's raycaster can be ranked.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class CustomGraphicRaycaster : GraphicRaycaster
{

    /// <summary>
    /// This is read on every access, so a change at runtime takes effect at once.
    /// </summary>
    public int priority;

    public override int sortOrderPriority
    {
        get
        {
            // The return value of this property is used to compare the priority of
            // all registered raycaster instances, where the one with the highest sortOrderPriority will be used.
            // This property is overriden and return the value of the "priority" variable.
            // The variable can be set from everywhere, i.e. other raycasters or by setting the value manually in the inspector.
            return priority;
        }
    }
}
