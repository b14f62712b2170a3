/*
 * Edits a StatisticalExpression as text in which filter ids are shown as filter names, and checks
 * that text by a test evaluation. SetModel replaces each referenced filter id with its filter's
 * name. GetModel parses the names back through StatisticalExpression.ParseNames to rebuild the
 * value and the id list. Any change to Value clears IsVerified, so VerifyCommand must run again.
 * Verification sets Error and IsVerified from the evaluation result and the ShouldBeBoolean and
 * ShouldBeDouble flags.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using ZenreVex.Config;
using ZenreVex.Model;
using Common;
using Common.Helpers;

namespace ZenreVex.Common
{
    public class StatisticalExpressionViewModel: ViewModelBase<StatisticalExpression>
    {
        private string value;
        private bool isVerified;
        private string error;
        
        /// <summary>
        /// Set by the owner after construction and read only by VerifyExecute.
        /// </summary>
        public bool ShouldBeBoolean = false;        
        public bool ShouldBeDouble = false;

        public StatisticalExpressionViewModel(StatisticalExpression model, bool setModel = true, object parent = null): base(model, setModel, parent)
        {
        }

        public override void SetModel(StatisticalExpression model)
        {
            // Assigning through the setter marks the expression as unverified.
            Value = model.Value;

            foreach (var filterId in model.FiltersIds) // replace analogue of filter inside expression with its name
            {
                // The lookarounds match the id only as a whole token: with id 12, "12 + 3" has its
                // 12 replaced, but "x12" and "12.5" stay as they are. If no filter or no name is
                // found, the id text is kept.
                Value = Regex.Replace(Value, @"(?<![\w.])" + Regex.Escape(filterId.ToString()) + @"(?![\w.])", m => filterId.GetFilter()?.Name ?? filterId.ToString());
            }
        }

        public override StatisticalExpression GetModel(StatisticalExpression model)
        {
            // Names are resolved back to ids at call time, so the result reflects the filters that
            // exist at that moment.
            var modelWithNames = StatisticalExpression.ParseNames(Value);
            model.Value = modelWithNames.Value;
            model.FiltersIds = modelWithNames.FiltersIds;

            return model;
        }

        public string Value
        {
            get { return value; }
            set
            {
                // Only a real change resets verification and notifies; assigning the same text
                // keeps IsVerified as it was.
                var changed = this.value != value;
                this.value = value;
                if (changed)
                {
                    IsVerified = false;
                    RaisePropertyChanged();
                }
            }
        }

        public bool IsVerified
        {
            get { return isVerified; }
            set
            {
                isVerified = value;

                // Setting true clears the error; setting false leaves any existing Error in place.
                if (value)
                {
                    Error = null;
                }

                RaisePropertyChanged();
            }
        }

        public string Error
        {
            get { return error; }
            set
            {
                error = value;
                RaisePropertyChanged();
            }
        }

        public ICommand VerifyCommand
        {
            // Each read returns a new RelayCommand instance.
            get { return new RelayCommand(VerifyExecute); }
        }

        public ICommand OpenHelpCommand
        {
            get { return new RelayCommand(OpenHelpExecute); }
        }

        public void OpenHelpExecute()
        {
            // Opens the English help page when the configured language is English, and the other
            // page otherwise.
            UrlHelper.OpenUrl(ConfigLanguage.Instance.Language == Languages.English ? "http://docs.example/Help/pages/CustomStats/Expression/" : "http://docs.example/Help/ru/pages/CustomStats/Expression/", LogSessions.Main);
        }

        private void VerifyExecute()
        {
            // Blank or whitespace-only text counts as verified without being evaluated.
            if (!string.IsNullOrWhiteSpace(Value))
            {
                var modelWithNames = StatisticalExpression.ParseNames(this.Value);
                try
                {
                    var testResult = ExpressionHelper.TestEvaluate(modelWithNames);
                    if (ShouldBeBoolean && !(testResult is bool))
                    {
                        Error = Properties.Config.ExpressionResultShouldBeBool;
                        IsVerified = false;
                    }
                    else
                    {
                        double value = 0;

                        // The numeric check parses the result's string form, so a bool result
                        // fails it and a number passes.
                        if (ShouldBeDouble && !double.TryParse(testResult.ToString(), out value))
                        {
                            Error = Properties.Config.ExpressionResultShouldBeNumeric;
                            IsVerified = false;
                        }
                        else
                        {
                            IsVerified = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception thrown during parsing of the result or evaluation becomes the
                    // message shown as Error.
                    Error = e.Message;
                    IsVerified = false;
                }
            }
            else
            {
                IsVerified = true;
            }
        }
    }
}
