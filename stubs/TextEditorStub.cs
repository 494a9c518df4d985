// Stand-in for the native text-editor COM server (CLSID 259B3B66-C363-4185-BD21-CFE5D44D1C69) and for the COM
// runtime's routing of its events to the provider that [ComEventInterface] names; neither exists off Windows.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TEWrapper;

namespace Stubs
{
    public sealed class TextEditorStub : CLMTE, IConnectionPointContainer, IConnectionPoint
    {
        const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
        const int BOLD = 0, ITALIC = 1, UNDERLINE = 2;

        sealed class Letter
        {
            public char m_cCharacter;
            public bool[] m_aStyles = new bool[3];
            public string m_strLink = "";
        }

        List<Letter> m_aLetters = new List<Letter>();
        int m_nCaret;
        int m_nSelectionStart;
        int m_nSelectionLength;
        object m_Window;
        string m_strFontName;
        SortedDictionary<int, _ILMTeEvents> m_aSinks = new SortedDictionary<int, _ILMTeEvents>();
        int m_nLastCookie;
        _ILMTeEvents_Event m_EventProvider;

        public void Type(string text)
        {
            foreach (char c in text)
            {
                Letter letter = new Letter();
                letter.m_cCharacter = c;
                m_aLetters.Insert(m_nCaret, letter);
                m_nCaret += 1;
            }
        }

        public void Select(int start, int length)
        {
            m_nSelectionStart = start;
            m_nSelectionLength = length;
            UpdateToolBar();
        }

        public void Init(ref object pvar, string bstrfontname)
        {
            m_Window = pvar;
            m_strFontName = bstrfontname;
        }

        public void Close()
        {
            m_aLetters.Clear();
            m_nCaret = 0;
            Select(0, 0);
        }

        public void ToggleBold()
        {
            ToggleStyle(BOLD);
        }

        public void ToggleItalic()
        {
            ToggleStyle(ITALIC);
        }

        public void ToggleUnderline()
        {
            ToggleStyle(UNDERLINE);
        }

        public void SetLink(string bstrLink)
        {
            foreach (Letter letter in Selection())
            {
                letter.m_strLink = bstrLink;
            }
            UpdateToolBar();
        }

        public string GetLink()
        {
            List<Letter> selection = Selection();
            return selection.Count > 0 ? selection[0].m_strLink : "";
        }

        public bool IsTextSelect()
        {
            return m_nSelectionLength > 0;
        }

        public void GetStyleState(out bool pBold, out bool pItalic, out bool pUnderline)
        {
            pBold = IsTextSelect() && HasStyle(BOLD);
            pItalic = IsTextSelect() && HasStyle(ITALIC);
            pUnderline = IsTextSelect() && HasStyle(UNDERLINE);
        }

        public event _ILMTeEvents_EventUpdateTextToolBarEventHandler EventUpdateTextToolBar
        {
            add
            {
                EventProvider().EventUpdateTextToolBar += value;
            }
            remove
            {
                EventProvider().EventUpdateTextToolBar -= value;
            }
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_ILMTeEvents).GUID)
            {
                throw new COMException("No connection point for this interface.", CONNECT_E_NOCONNECTION);
            }
            ppCP = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            m_nLastCookie += 1;
            // A sink without _ILMTeEvents throws InvalidCastException here, while a COM connection
            // point's Advise returns CONNECT_E_CANNOTCONNECT for such a sink.
            m_aSinks.Add(m_nLastCookie, (_ILMTeEvents)pUnkSink);
            pdwCookie = m_nLastCookie;
        }

        public void Unadvise(int dwCookie)
        {
            if (!m_aSinks.Remove(dwCookie))
            {
                throw new COMException("No sink is advised under this cookie.", CONNECT_E_NOCONNECTION);
            }
        }

        /// <summary>
        /// Throws in this stub, whereas a COM connection point container returns an enumerator over
        /// its connection points.
        /// </summary>
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws here, unlike COM, where a connection point reports the IID of its outgoing
        /// interface.
        /// </summary>
        public void GetConnectionInterface(out Guid pIID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws here, while in COM this returns the container that owns the connection point.
        /// </summary>
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws here, whereas a COM connection point enumerates its current connections with
        /// their cookies.
        /// </summary>
        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }

        _ILMTeEvents_Event EventProvider()
        {
            if (m_EventProvider == null)
            {
                ComEventInterfaceAttribute attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(
                    typeof(_ILMTeEvents_Event), typeof(ComEventInterfaceAttribute));
                m_EventProvider = (_ILMTeEvents_Event)Activator.CreateInstance(attribute.EventProvider, this);
            }
            return m_EventProvider;
        }

        List<Letter> Selection()
        {
            return m_aLetters.GetRange(m_nSelectionStart, m_nSelectionLength);
        }

        bool HasStyle(int style)
        {
            return Selection().TrueForAll(letter => letter.m_aStyles[style]);
        }

        void ToggleStyle(int style)
        {
            bool set = !HasStyle(style);
            foreach (Letter letter in Selection())
            {
                letter.m_aStyles[style] = set;
            }
            UpdateToolBar();
        }

        void UpdateToolBar()
        {
            foreach (_ILMTeEvents sink in m_aSinks.Values)
            {
                sink.EventUpdateTextToolBar();
            }
        }
    }
}
