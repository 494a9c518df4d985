/*
 * Tests the event provider named by [ComEventInterface] against the stub's connection point for
 * notification delivery, removal of duplicate delegates, and Dispose. Select and the toggles fire
 * every advised sink in cookie order.
 */
using System;
using System.Runtime.InteropServices;
using Stubs;
using Xunit;

namespace TEWrapper.Tests
{
    public class EventProviderTests
    {
        [Fact]
        public void SubscribedHandlerHearsBoldToggle()
        {
            TextEditorStub user = new TextEditorStub();
            CLMTE editor = user;
            user.Type("Hello world");
            user.Select(0, 5);
            bool bold = false, italic, underline;
            editor.EventUpdateTextToolBar += () => editor.GetStyleState(out bold, out italic, out underline);

            editor.ToggleBold();

            Assert.True(bold);
        }

        [Fact]
        public void UnsubscribeRemovesOnlyTheFirstMatchingHandler()
        {
            TextEditorStub user = new TextEditorStub();
            CLMTE editor = user;
            int first = 0, second = 0;
            _ILMTeEvents_EventUpdateTextToolBarEventHandler one = () => first += 1;
            _ILMTeEvents_EventUpdateTextToolBarEventHandler two = () => second += 1;

            // Removing a handler that was never added must not throw and must leave no sink
            // behind.
            editor.EventUpdateTextToolBar -= one;
            editor.EventUpdateTextToolBar += one;
            editor.EventUpdateTextToolBar += two;
            editor.EventUpdateTextToolBar += one;
            // The three adds advise cookie 1 for one, 2 for two and 3 for one. This removal must
            // drop only cookie 1, so the next Select raises first and second to 1. The later
            // removal drops cookie 3, so only second rises, to 2.
            editor.EventUpdateTextToolBar -= one;
            user.Select(0, 0);
            editor.EventUpdateTextToolBar -= one;
            user.Select(0, 0);

            Assert.Equal(1, first);
            Assert.Equal(2, second);
        }

        [Fact]
        public void DisposeUnadvisesEveryHandler()
        {
            TextEditorStub user = new TextEditorStub();
            ComEventInterfaceAttribute attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(
                typeof(_ILMTeEvents_Event), typeof(ComEventInterfaceAttribute));
            _ILMTeEvents_Event provider = (_ILMTeEvents_Event)Activator.CreateInstance(attribute.EventProvider, user);
            int calls = 0;
            provider.EventUpdateTextToolBar += () => calls += 1;
            provider.EventUpdateTextToolBar += () => calls += 1;
            user.Select(0, 0);

            ((IDisposable)provider).Dispose();
            // After Dispose neither sink is advised, so this Select adds nothing and calls stays
            // at the 2 from the first Select.
            user.Select(0, 0);

            Assert.Equal(2, calls);
        }
    }
}
