using System.IO;
using System.Reflection;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Services;
using EvmeVo.Dtos;
using GeneralModuleUi.Mvvm;
using GeneralModuleUi.Mvvm.Platform;
using OptoProductModuleApi.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.BelnoVia
{
    [Collection("Core loader")]
    public class DialogsTests
    {
        /// <summary>
        /// The user empties the name and presses Save. Save and CloseDialogWithResult take the WPF
        /// window, which Mono does not load, so the name is checked as CloseDialogWithResult checks
        /// it before closing.
        /// </summary>
        private class EmptyNameDialog : IDialogService
        {
            public string ErrorMessage { get; private set; }

            public void OpenDialogFromTemplate<TViewModel>()
            {
            }

            public TReturnValue OpenDialogFromTemplate<TReturnValue>(IWindowViewModel viewModel)
            {
                var dialog = (DialogInputViewModel) viewModel;
                // The check is run on the emptied name, as CloseDialogWithResult would run it.
                dialog.Name = string.Empty;
                dialog.GetType().GetMethod("DisplayErrorMessage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] {dialog.Name});
                ErrorMessage = dialog.ErrorMessage;
                // Result is returned as the dialog holds it, since nothing here sets it.
                return ((IReturnValueDialog<TReturnValue>) dialog).Result;
            }

            public void OpenDialogFromTemplate(IWindowViewModel viewModel)
            {
            }
        }

        [Fact]
        public void TheAboutDialogGivesTheDayTheProgramWasBuilt()
        {
            var program = Program.Start();
            var built = File.GetLastWriteTime(typeof(AssemblyInfoManager).Assembly.Location);

            // Day, month and year as plain integers, so with no leading zeros.
            Assert.Equal($"{built.Day}.{built.Month}.{built.Year}", program.Resolve<IDialogAboutViewExecutor>().GetReleaseDate());
        }

        [Fact]
        public void AnEmptyNameIsRefusedWithTheFieldsLabel()
        {
            var program = Program.Start();
            var dialog = new EmptyNameDialog();
            // Registered before IElectronicsViewExecutor is resolved, so that this dialog service
            // is the one the rename opens.
            program.RegisterInstance<IDialogService>(dialog);

            program.Resolve<IElectronicsViewExecutor>().RenameSelectedElectronic(
                new ElectronicItemState("Board", new ElectronicProperties(new ElectronicType("ICC-4C"), "ICC4C123")));
            // The label of the name field followed by " empty!".
            Assert.Equal("New name empty!", dialog.ErrorMessage);
        }
    }
}
