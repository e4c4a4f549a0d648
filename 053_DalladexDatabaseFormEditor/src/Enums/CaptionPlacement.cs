/*
 * Four caption positions, numbered from zero in declared order.
 */
namespace Dalladex.Database.FormEditor.Enums
{
	public enum CaptionPlacement
	{
		Left,
		LeftR,
		Above,
		Bellow,  
	}
} 
