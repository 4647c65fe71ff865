namespace Client.UI.UICommon
{
    /// <summary>
    /// A text input; its text also shows on the first label under it.
    /// </summary>
    public class XUIInput : XUIObjectBase, IXUIInput
    {
        public string text = "";

        public void SetText(string strText)
        {
            text = strText;
            XUILabel[] labels = GetComponentsInChildren<XUILabel>(true);
            if (labels.Length > 0)
            {
                labels[0].SetText(strText);
            }
        }

        public string GetText()
        {
            return text;
        }
    }
}
