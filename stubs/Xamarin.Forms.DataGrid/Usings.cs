// Stand-in for Xamarin.Forms.DataGrid: namespaces every file uses.
global using System;
global using System.Collections;
global using System.Collections.Generic;
global using System.Collections.Specialized;
global using System.Linq;
