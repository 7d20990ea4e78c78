/*
 * Holds one mini plate well's display data: a text value, an integer well ID and a color, all set
 * by the constructor.
 */
using System.Drawing;

namespace MasterPlexPlus_UIControls
{
    public class CSMLxMiniPlateWell
    {
        public string value;
        public int wellID;
        public Color color;

        // Constructor
        // Return: none
        //
        public CSMLxMiniPlateWell(string _value, int _wellID, Color col)
        {
            wellID = _wellID; 
            value = _value;
            color = col;
        }
    }
}
