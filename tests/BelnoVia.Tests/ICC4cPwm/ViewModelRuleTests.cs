using System.Collections.Generic;
using GeneralModuleUi.Mvvm.Module.Model;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using Unity;
using Xunit;

namespace BelnoVia.Tests.ICC4cPwm
{
    /// <summary>
    /// What the view models take from their executors' models, without the WPF dispatcher.
    /// </summary>
    public class ViewModelRuleTests
    {
        private readonly Icc4CPwmModule _module = new Icc4CPwmModule();

        [Fact]
        public void AnalogTransitionShowsTheRangeItsExecutorAllows()
        {
            var viewModel = _module.Container.Resolve<InputSystemAnalogTransitionCurrentViewModel>();

            Assert.Equal("100", viewModel.RangeMax);
            Assert.Equal("-100", viewModel.RangeMin);
        }

        [Fact]
        public void BoardStatusTellsTheViewOfANewMcuLoad()
        {
            var viewModel = _module.Container.Resolve<BoardStatusViewModel>();
            var changed = new List<string>();
            viewModel.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);

            viewModel.OnViewExecutorChange(new BoardStatusModel(new ActionButtonContextMenuItem[0], 24, 0.5f, 12, 12, 40));

            Assert.Contains(nameof(BoardStatusViewModel.McuLoad), changed);
        }
    }
}
