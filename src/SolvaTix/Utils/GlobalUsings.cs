// The program's files reach the shared view models as Utils.Locator beside using SolvaTix;
// this alias names the SolvaTix.Utils namespace for them.
global using Utils = SolvaTix.Utils;
