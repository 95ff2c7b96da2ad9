/*
 * Holds one portfolio position as four independent settable values; nothing checks or relates
 * them, and the two strings start empty rather than null.
 */
namespace HTMLToolKit
{
    public class HoldItem
    {
        private string m_strName = "";

        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        private double m_dPercentage;

        public double Percentage
        {
            get { return m_dPercentage; }
            set { m_dPercentage = value; }
        }
        

        private string m_strSymbol = "";

        public string Symbol
        {
            get { return m_strSymbol; }
            set { m_strSymbol = value; }
        }

        private double m_dChangeRate;

        public double ChangeRate
        {
            get { return m_dChangeRate; }
            set { m_dChangeRate = value; }
        }


        /// <summary>
        /// Prints Name, Symbol, Percentage and ChangeRate in that order, which is not the order the
        /// fields are declared in.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}", Name, Symbol, Percentage, ChangeRate);

        }
    }
}
