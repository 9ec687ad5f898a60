/*
 * Pairs a widget's model with the CancellationTokenSource for work running on that widget's
 * behalf.
 */
using System.Threading;
using GeneralModuleUi.Mvvm.Module.Model;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class WidgetContentState : AbstractCopy<WidgetContentState>
    {
        public AbstractWidgetModel Model { get; set; }
        /// <summary>
        /// Holds the source itself rather than a token, so whoever holds this state can both hand
        /// out tokens and cancel them.
        /// </summary>
        public CancellationTokenSource CancellationToken { get; set; }

        public WidgetContentState(AbstractWidgetModel model, CancellationTokenSource cancellationToken)
        {
            Model             = model;
            CancellationToken = cancellationToken;
        }
    }
}
