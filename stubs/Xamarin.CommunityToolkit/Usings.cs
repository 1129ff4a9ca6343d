// Stand-in for Xamarin.CommunityToolkit: namespaces every file uses.
global using System;
global using System.Globalization;
global using Xamarin.Forms;
global using System.Collections;
global using System.Linq;
