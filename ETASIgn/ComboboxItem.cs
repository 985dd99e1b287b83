namespace ETASIgn
{
    /// <summary>
    /// 콤보박스 항목 (표시 텍스트와 값)
    /// </summary>
    public class ComboboxItem
    {
        string _Text; //Text라는 변수에..
        object _Value; //Value라는 변수가..

        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        public object Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        /// <summary>
        /// The ComboBox displays this text as the item's label unless DisplayMember is set.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

    }

}
