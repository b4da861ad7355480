/*
 * Hands out input views cached by control definition and format view, returning a cached view
 * whose IsUsing is false or else building a new one of the kind named by ctrlDef. Every view
 * handed out is marked IsUsing, and AllInputViewUnusing frees them all at once so the next round
 * of CreateInputView calls reuses them. The whole cache is dropped when My.MainForm is not the
 * owner recorded at the last call. Unrecognized kinds get a DynamicInputView whose items come from
 * the layout file named in the main form's EW info.
 */
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 入力画面のファクトリ。CtrlDef と FmtView（LP画面の書式）ごとに画面を保持し、
    /// 使用中でない画面は同じインスタンスを返す。新しい DataInput ウィンドウには新しい画面を渡す。
    /// </summary>
    public static class InputViewFactory
    {
        /// <summary>
        /// Each key can hold several views, one for each view of that kind in use at the same time.
        /// </summary>
        private static Dictionary<string, List<IInputView>> m_Views = new Dictionary<string, List<IInputView>>();
        /// <summary>
        /// Null until the first call, so the first call clears the empty cache and records the main
        /// form.
        /// </summary>
        private static DataInput m_Owner;

        /// <summary>
        /// すべての画面を未使用にする
        /// </summary>
        public static void AllInputViewUnusing()
        {
            foreach (List<IInputView> views in m_Views.Values)
            {
                foreach (IInputView view in views)
                {
                    view.IsUsing = false;
                }
            }
        }

        /// <summary>
        /// CtrlDef の入力画面を返す（不明な CtrlDef は Dynamic の画面。項目は SetLayout による）
        /// </summary>
        public static IInputView CreateInputView(string ctrlDef, string fmtView)
        {
            // 前の DataInput の作業種類が設定した状態（Enabled、ReadOnly）とイベントハンドラは引き継がない
            if (m_Owner != My.MainForm)
            {
                m_Views.Clear();
                m_Owner = My.MainForm;
            }
            // The newline separator keeps pairs such as ("ab", "c") and ("a", "bc") apart, e.g.
            // "Kanji" with "A" gives "Kanji\nA".
            string key = ctrlDef + "\n" + fmtView;
            if (!m_Views.ContainsKey(key))
            {
                m_Views.Add(key, new List<IInputView>());
            }
            // The first free view wins and is marked in use before it is returned, so one view
            // never goes out twice.
            foreach (IInputView view in m_Views[key])
            {
                if (!view.IsUsing)
                {
                    view.IsUsing = true;
                    return view;
                }
            }

            InputViewBase inpView;
            switch (ctrlDef)
            {
                case "Kanji":
                    inpView = new KanjiInputView();
                    break;
                case "Num":
                    inpView = new NumInputView();
                    break;
                case "MLStr":
                    inpView = new MLStrInputView();
                    break;
                case "TrdCn":
                    inpView = new TrdCnInputView();
                    break;
                case "CnAddr":
                    inpView = new CnAddrInputView();
                    break;
                case "JpAddr":
                    inpView = new JpAddrInputView();
                    break;
                case "JpName":
                    inpView = new JpNameInputView();
                    break;
                case "LPItem":
                    inpView = new LPItemInputView();
                    // Only LPItem views are built from fmtView; for the other kinds fmtView just
                    // separates cache entries.
                    inpView.CreateView(fmtView);
                    break;
                case "Excel":
                    inpView = new ExcelInputView();
                    break;
                case "Dynamic":
                default:
                    // Reached for "Dynamic" and for any other string, null included.
                    inpView = new DynamicInputView();
                    SetLayout((DynamicInputView)inpView);
                    break;
            }
            // New views are marked in use and cached under the key so later calls can reuse them.
            inpView.IsUsing = true;
            m_Views[key].Add(inpView);
            return inpView;
        }

        /// <summary>
        /// レイアウトファイル（EW_LAYOUT_FILE）のフォーム（EW_FORM_ID）から項目を作成する。設定がなければ項目なしのまま
        /// </summary>
        private static void SetLayout(DynamicInputView view)
        {
            FormLayout layout = new FormLayout();
            // A nonzero result leaves the view without any layout.
            if (layout.loadFormLayoutFile(My.MainForm.GetEWInfo(Constants.EW_LAYOUT_FILE)) != 0)
            {
                return;
            }
            for (int f = 0; f < layout.getFormCount(); f++)
            {
                // Only the first form whose name equals EW_FORM_ID is used; if none matches, no
                // layout is set.
                if (layout.getFormName(f) != My.MainForm.GetEWInfo(Constants.EW_FORM_ID))
                {
                    continue;
                }
                List<InputInfo> infos = new List<InputInfo>();
                for (int i = 0; i < layout.getItemCount(f); i++)
                {
                    InputInfo info = new InputInfo(layout.getItemX(f, i), layout.getItemY(f, i), layout.getItemWidth(f, i), layout.getItemTi(f, i), layout.getItemType(f, i));
                    info.Properties = layout.getProperties(f, i);
                    infos.Add(info);
                }
                // The layout records the form index f along with its items.
                view.SetLayoutInfo(new LayoutInfo(f, infos));
                return;
            }
        }
    }
}
