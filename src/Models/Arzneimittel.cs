/*
 * Plain data holder for a medicine entry: seven string properties and an empty constructor that
 * leaves them all null.
 */
namespace zaldeTec.Models;

public class Arzneimittel
{
	public string Name { get; set; }
	public string MT { get; set; }
	public string ME { get; set; }
	public string VA { get; set; }
	public string Bel { get; set; }
	public string Bed { get; set; }
	public string WZ { get; set; }	

	public Arzneimittel()
	{

	}
}
