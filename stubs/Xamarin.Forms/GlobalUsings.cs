// Stand-in for Xamarin.Forms (no screen): namespaces every file of the stand-in uses.
global using System.Collections;
global using System.Collections.ObjectModel;
global using System.Collections.Specialized;
global using System.ComponentModel;
global using System.Globalization;
global using System.Windows.Input;
