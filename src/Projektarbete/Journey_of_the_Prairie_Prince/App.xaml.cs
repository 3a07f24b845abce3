using System.Windows;

namespace Journey_of_the_Prairie_Prince
{
    public partial class App : Application
    {
    }
}
