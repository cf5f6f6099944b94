/*
 * Declares an empty WPF Application subclass in the HuRmSystem namespace. It adds no members, so
 * startup, resources and lifetime all come from the base Application class.
 */
using System; using System.Collections; using System.Collections.Generic; using System.Configuration; using System.Data; using System.Linq; using System.Windows; using System.Windows.Controls; using System.Windows.Input; using AlneDor.Toolkit.Security; using AlneDor.Client.Base.BaseControl;
using System.Windows.Data; using System.Windows.Media;
using AlneDor.Controller;
using AlneDor.Model.Custom;
using AlneDor.Model.Response;
using AlneDor.IServices.Security;
using AlneDor.Client.FrontDesk.Driver.STCard;
using AlneDor.Client.FrontDesk.ToolHelper;
using AlneDor.Config.Service;
using AlneDor.Client.FrontDesk.Driver.OtherCards;

namespace AlneDor.Client.HuRmSystem
{
    public class App : Application
    {
    }
}
