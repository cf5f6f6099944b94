/*
 * Declares a bare WPF Application subclass that adds no startup logic, resources or handlers of
 * its own.
 */
using System.Windows;

namespace AlneDor.Client.HuRmSystem
{
    public class App : Application
    {
    }
}
