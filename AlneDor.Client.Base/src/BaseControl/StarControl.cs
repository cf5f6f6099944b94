/*
 * Declares a callback type that takes a list of tempXdRpDtlItemQry records, and an Off/On state
 * enum.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Model;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Model.Custom;

namespace AlneDor.Client.Base.BaseControl
{
    public delegate void GetXdRpItemEvent(List<tempXdRpDtlItemQry> lst);
    public enum StarState
    {Off, On}
}
