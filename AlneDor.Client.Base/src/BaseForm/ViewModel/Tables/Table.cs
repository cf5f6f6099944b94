/*
 * An empty serializable class that declares no members.
 */
using System;
using AlneDor.Client.Base.BaseForm.ViewModel;

namespace AlneDor.Client.Base.BaseForm.ViewModel.Tables
{
    [Serializable]
    public class Table
    {
    }
}
