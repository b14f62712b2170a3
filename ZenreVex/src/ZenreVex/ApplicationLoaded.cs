/*
 * Prism composite presentation event whose payload is an untyped object.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex
{
    public class ApplicationLoaded : CompositePresentationEvent<object>
    {
    }
}
