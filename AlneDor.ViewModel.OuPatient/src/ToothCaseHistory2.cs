/*
 * Holds one tooth position's case record, a colour brush and the toggle buttons drawn for that
 * position, and keeps those buttons' paint and checked state in step. The parameterless
 * FillEachButtonColor passes the stored brush and a white outline to the two-argument overload,
 * which paints the Path inside each button. FlashButtonsStatus mirrors a clicked button onto its
 * siblings, and ClearButtonsStatus unchecks them all.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using AlneDor.Model;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 牙位病历数据类{2014/9/30}----《单颗牙牙位病历,是《整颗牙病历》的一个属性，《整颗牙病历》则是整个牙病历的一个子类》
    /// 一颗牙多个病历
    /// </summary>
    public class ToothCaseHistory2
    {
        #region---字段 属性---
        /// <summary>
        /// 对应牙位上所有按钮
        /// </summary>
        public List<ToggleButton> ListToothButton
        {
            // The setter replaces the list outright and can set it to null, so each method below
            // checks for null and for an empty list before looping.
            get { return _lstToothButton; }
            set { _lstToothButton = value; }
        }
        public List<ToggleButton> _lstToothButton = new List<ToggleButton>();
        private int _toothType;
        /// <summary>
        /// 模型：牙体病历
        /// </summary>
        public ToothCaseHistory ToothCaseHistory
        {
            get { return _toothCaseHistory; }
            set { _toothCaseHistory = value; }
        }
        public ToothCaseHistory _toothCaseHistory = new ToothCaseHistory();
        /// <summary>
        /// 颜色
        /// </summary>
        public SolidColorBrush CaseColorBrush
        {
            get { return _caseColorBrush; }
            set { _caseColorBrush = value; }
        }
        private SolidColorBrush _caseColorBrush = new SolidColorBrush();
        /// <summary>
        /// {2014/12/4}老患者，换牙，金属全冠1，树脂全冠2，种冠3；新患者：金属冠4；
        /// 树脂3/4冠5 铝桥6 桩核7 种桥8 贴面9  掘髓10 根充11  治疗计划12
        /// </summary>
        public int ToothType { get => _toothType; set => _toothType = value; }

        #endregion

        #region---方法---
        /// <summary>
        /// 按照此牙病历颜色给对应牙位（可能2颗牙对应画面中的1个按钮）按钮都染色
        /// </summary>
        public void FillEachButtonColor()
        {
            // A new white brush is built on each call, and every button painted in that call
            // shares it as its outline.
            FillEachButtonColor(CaseColorBrush, new SolidColorBrush(Colors.White));
        }
        /// <summary>
        /// 用指定的填充色和描边颜色按钮都染色
        /// </summary>
        /// <param name="fillColor">填充色</param>
        /// <param name="strokeColor">描边颜色</param>
        public void FillEachButtonColor(SolidColorBrush fillColor, SolidColorBrush strokeColor)
        {
            // The guard tests CaseColorBrush even when an explicit fill is passed, so while the
            // stored brush is null this overload paints nothing.
            if (ListToothButton != null && ListToothButton.Count > 0 && CaseColorBrush != null)
            {
                foreach (ToggleButton tb in ListToothButton)
                {
                    // Each button's Content is expected to be a Path, because the fill and stroke
                    // are set on it directly.
                    Path path = tb.Content as Path;
                    path.Fill = fillColor;
                    path.Stroke = strokeColor;//按钮总描边
                }
            }
        }
        /// <summary>
        /// 同级按钮状态刷新
        /// </summary>
        /// <param name="clickTB">状态点击的值</param>
        public void FlashButtonsStatus(ToggleButton clickTB)
        {
            if (ListToothButton != null && ListToothButton.Count > 0)
            {
                foreach (ToggleButton toothButton in ListToothButton)
                {
                    // Siblings take the opposite of the clicked button's state, so checking one
                    // unchecks the others; a null (indeterminate) state negates to null.
                    if (!toothButton.Equals(clickTB))
                        toothButton.IsChecked = !clickTB.IsChecked;
                }
            }
        }
        /// <summary>
        /// 清除所有同级按钮状态
        /// </summary>
        public void ClearButtonsStatus()
        {
            if (ListToothButton != null && ListToothButton.Count > 0)
            {
                foreach (ToggleButton toothButton in ListToothButton)
                {
                    // Unchecks every button in the list, including one that was just clicked.
                    toothButton.IsChecked = false;
                }
            }
        }

        #endregion

    }
}
