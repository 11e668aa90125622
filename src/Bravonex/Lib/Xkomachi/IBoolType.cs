/*
 * Declares a value readable as a bool; VarTable's indexer returns one.
 */
namespace Bravonex.Lib.Xkomachi
{
	public interface IBoolType
	{
		bool ToBool();
	}
}
