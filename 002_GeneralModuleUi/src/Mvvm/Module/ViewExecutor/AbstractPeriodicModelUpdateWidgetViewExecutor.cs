/*
 * Runs PeriodicUpdateModel and propagates the model in a loop on a background task, waiting the
 * configured interval between passes until the loop's token is cancelled. Only the latest token
 * source is kept, so StopUpdatingModel cancels just the loop started last.
 */
using System.Threading;
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Module.Model;

namespace GeneralModuleUi.Mvvm.Module.ViewExecutor
{
    public abstract class AbstractPeriodicModelUpdateWidgetViewExecutor<TModel> : AbstractWidgetViewExecutor<TModel>,
        IPeriodicModelUpdateWidgetViewExecutor<TModel> where TModel : AbstractWidgetModel
    {
        private readonly int _sleepInterval;
        private CancellationTokenSource _cancellationTokenSource;

        protected AbstractPeriodicModelUpdateWidgetViewExecutor(int sleepInterval)
        {
            _sleepInterval = sleepInterval;
        }

        public void StartUpdatingModel()
        {
            // The local copy binds each loop to its own token, so the new source created by
            // RestartUpdatingModel does not revive the cancelled loop.
            var cancellationTokenSource = new CancellationTokenSource();
            _cancellationTokenSource = cancellationTokenSource;
            Task.Run(() => UpdateModel(cancellationTokenSource.Token), cancellationTokenSource.Token);
        }

        private void UpdateModel(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                PeriodicUpdateModel();
                PropagateModelChange(Model);
                // Waiting on the token's handle instead of sleeping lets a cancel end the wait at
                // once.
                token.WaitHandle.WaitOne(_sleepInterval);
            }
        }

        public void StopUpdatingModel()
        {
            _cancellationTokenSource?.Cancel();
        }

        public void RestartUpdatingModel()
        {
            StopUpdatingModel();
            StartUpdatingModel();
        }
        
        protected abstract void PeriodicUpdateModel();
    }
}
