/*
 * Declares the Prism CompositePresentationEvent types that announce selection, addition and
 * removal of action rows and of single actions, each carrying the affected view model as payload.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
    public class ActionRowSelected : CompositePresentationEvent<ActionRowViewModel> { }

    public class ActionRowUnselected : CompositePresentationEvent<ActionRowViewModel> { }

    public class ActionInFilterSelected : CompositePresentationEvent<ActionInFilterViewModel> { }

    public class ActionInFilterUnselected : CompositePresentationEvent<ActionInFilterViewModel> { }

    public class ActionAdded : CompositePresentationEvent<ActionInFilterViewModel> { }

    public class ActionRemoved : CompositePresentationEvent<ActionInFilterViewModel> { }

    public class ActionRowRemoved : CompositePresentationEvent<ActionRowViewModel> { }
}
