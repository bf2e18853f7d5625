/*
 * Handler type for EventCenters events, taking one ZEvent.
 */
namespace EventCenters
{
    public delegate void DelegateFunc(ZEvent ev);
}
