/*
 * Turns a range report result view model into the content shown for it. Hidden results show
 * nothing, and results outside custom-stat mode get the regular statistics view. Otherwise a
 * preflop or postflop popup view is built from the report's custom filter and wrapped in a border.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using Placeholders;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.RangeResearch.Controls
{
	public class RangeReportResultViewModelToContentViewConverter: IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var statData = (StatisticsViewData)values[0];
			var viewState = (ViewState)values[1];
			var visible = (bool)values[2];
			var resultVm = (RangeReportResultViewModel)values[3];

			// The visibility check comes before any use of the view model, so hidden items build
			// no view.
			if (!visible)
				return null;

			if (!resultVm.IsCustomStatMode)
				return new StatisticsViewDataConveter().Convert(new object[] { resultVm.StatisticsViewData, resultVm.StatisticsViewContext }, null, null, null);

			// Custom popups need the statistics data, so missing data throws instead of producing
			// an empty view.
			if (resultVm.StatisticsViewData.StatData == null)
				throw new InvalidOperationException($"{nameof(resultVm)}.{nameof(resultVm.StatisticsViewData)}.{nameof(resultVm.StatisticsViewData.StatData)} should be filled until building report result view");

			UIElement view;
			// Both popup kinds get the same data, context and filter, plus a 20-unit left and top
			// margin.
			if (resultVm.Result.Header.Report.CustomFilter.IsPreflopFilter())
				view = new PreflopStatPopupView(0, resultVm.StatisticsViewData, resultVm.StatisticsViewContext, resultVm.Result.Header.Report.CustomFilter).WithMargin(20, 20, 0, 0);
			else
				view = new PostflopStatPopupView(0, resultVm.StatisticsViewData, resultVm.StatisticsViewContext, resultVm.Result.Header.Report.CustomFilter).WithMargin(20, 20, 0, 0);

			return view.PackIntoBorder("#353535", 3);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
