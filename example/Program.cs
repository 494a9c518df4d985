/*
 * Drives the editor through its CLMTE interface and uses the stub object itself to type and select
 * text. Once the toolbar handler is subscribed, every Select, style toggle and SetLink prints the
 * current selection state. The second handler prints only for the italic toggle made while it is
 * subscribed.
 */
using System;
using Stubs;
using TEWrapper;

class Program
{
    static void Main()
    {
        // On Windows this is new CLMTE(), which creates the native editor.
        TextEditorStub user = new TextEditorStub();
        CLMTE editor = user;
        object window = IntPtr.Zero;
        editor.Init(ref window, "Arial");

        _ILMTeEvents_EventUpdateTextToolBarEventHandler toolbar = () =>
        {
            bool bold, italic, underline;
            editor.GetStyleState(out bold, out italic, out underline);
            Console.WriteLine("toolbar: selected={0} bold={1} italic={2} underline={3} link=\"{4}\"",
                editor.IsTextSelect(), bold, italic, underline, editor.GetLink());
        };
        _ILMTeEvents_EventUpdateTextToolBarEventHandler second = () => Console.WriteLine("second handler: toolbar update");
        editor.EventUpdateTextToolBar += toolbar;

        user.Type("The quick brown fox");
        user.Select(4, 5);
        editor.ToggleBold();
        editor.ToggleUnderline();
        editor.SetLink("https://example.com/quick");
        // All five letters of "quick" are bold by now, so this toggle clears bold rather than
        // setting it.
        editor.ToggleBold();

        editor.EventUpdateTextToolBar += second;
        editor.ToggleItalic();
        editor.EventUpdateTextToolBar -= second;
        user.Select(10, 5);

        editor.Close();
    }
}
