/*
 * Lists serial baud rates, plus RS232Off to turn serial off.
 */
namespace NeoAPI
{
	public enum Baudrate
	{
		Baud115200,
		Baud19200,
		Baud230400,
		Baud38400,
		Baud460800,
		Baud57600,
		Baud9600,
		RS232Off
	}
}
