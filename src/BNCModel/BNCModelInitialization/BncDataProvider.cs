using System.ComponentModel;
using BNCModel.Utilities;

namespace BNCModel.BNCModelInitialization
{
    /// <summary>
    /// Starts the screens' background workers on a new workflow run.
    /// </summary>
    public static class BncDataProvider
    {
        #region Properties

        /// <summary>
        /// The run StartProcess started last.
        /// </summary>
        public static ProgressProcessModel ProgressProcessModel { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Clears the last failure and starts the worker with a new ProgressProcessModel as its
        /// argument. The run waits until the caller names its workflow in CurrentWF.
        /// </summary>
        /// <param name="worker">the screen's worker, enumerating the model in DoWork</param>
        /// <param name="output">the first progress text</param>
        /// <param name="progressValue">the progress bar's maximum: the workers report percentages</param>
        public static void StartProcess(BackgroundWorker worker, out string output, out int progressValue)
        {
            BNCDataProvider.IsErrorOccured = false;
            BNCDataProvider.Errorcode = 0;
            ProgressProcessModel = new ProgressProcessModel();
            worker.RunWorkerAsync(ProgressProcessModel);
            output = string.Format(Constants.InProgressOf, 0, ProgressProcessModel.ProgressValue);
            progressValue = 100;
        }

        #endregion
    }
}
