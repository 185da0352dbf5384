/*
 * A singly linked node that holds a string id; the constructor starts it with no next node.
 */
namespace com.garnorex.ellicia.network.model
{
public class LinkId
{

	public LinkId(string id)
	{
		this.id = id;
		next = null;
	}

	public string id;

	public LinkId next;
}
}
