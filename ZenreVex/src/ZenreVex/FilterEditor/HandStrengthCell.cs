using ZenreVex.Model;
using ZenreVex.Properties;
using ZenreVex.Common.UndoRedo.Zenmenia;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Событие, когда поменялся флаг выбран или нет
    /// </summary>
    public class HandStrengthCellIsSelectedChanged : CompositePresentationEvent<HandStrengthCardCellViewModel>
    {
    }

    /// <summary>
    /// Событие, когда поменялся флаг пуст или нет
    /// </summary>
    public class HandStrengthCellIsEmptyChanged : CompositePresentationEvent<HandStrengthCardCellViewModel>
    {
    }

    /// <summary>
    /// Событие, когда меняется все значение ячейки с рукой
    /// </summary>
    public class HandStrengthCardIsEmptyChanged : CompositePresentationEvent<HandStrengthCardViewModel>
    {
    }

    /// <summary>
    /// Событие, когда поменялись элементы ячейки
    /// </summary>
    public class HandStrengthCardItemsChanged : CompositePresentationEvent<HandStrengthCardViewModel>
    {
    }
}
