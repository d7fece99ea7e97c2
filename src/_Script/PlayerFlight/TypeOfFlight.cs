namespace _Script.PlayerFlight
{
    /// <summary>
    /// TYPES OF FLIGHTS FROM WHICH PLAYER CAN SELECT
    /// </summary>
    public enum TypeOfFlight
    {
        /// <summary>
        /// Only the first two values are explicit; the rest continue from 2 to 5.
        /// </summary>
        FlightOne = 0, FlightTwo = 1, FlightThree, FlightFour, FlightFive, FlightSix 
    }
}
