// Stand-in for Xamarin.Essentials (the device): namespaces every file uses.
global using System;
global using System.IO;
global using System.Threading.Tasks;
