/*
 * Wraps a WindowOption for binding, writing FontSizeRatio straight through to it and offering
 * fixed choices from 50 to 150 in steps of ten.
 */
namespace DM2S
{
    public class EditWindowOptionVM : BindableBase
    {
        private WindowOption model;

        public int[] FontSizeRatioSource { get; private set; } = { 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150 };

        public EditWindowOptionVM(WindowOption model)
        {
            this.model = model;
        }

        public int FontSizeRatio
        {
            get => model.FontSizeRatio;
            set
            {
                // Equal values return early, so no change event fires.
                if(model.FontSizeRatio == value) return;
                model.FontSizeRatio = value;
                OnPropertyChanged("FontSizeRatio");
            }
        }
    }
}
