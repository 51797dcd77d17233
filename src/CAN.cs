/*
 * Holds one entry's name, description, support flag, unit and value, created either empty or
 * prefilled.
 */
namespace BelviVio
{
    public class CAN
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Supported { get; set; }
        public string Unit { get; set; }
        /// <summary>
        /// Kept as text, and neither constructor sets it, so it stays null until assigned.
        /// </summary>
        public string Value { get; set; }

        public CAN()
        {

        }

        public CAN(string name, string description, bool supported, string unit)
        {
            Name = name;
            Description = description;
            Supported = supported;
            Unit = unit;
        }
    }
}
