/*
 * Joint kinds pairing a cardinality with an IN or OUT direction, plus the first member Nan as
 * value 0.
 */
namespace NodeInspector.Editor
{
	public enum JointType
	{
		Nan,
		OneToOne_IN,
		OneToMany_IN,
		ManyToOne_IN,
		OneToOne_OUT,
		OneToMany_OUT,
		ManyToOne_Out,
		ManyToMany_IN,
		ManyToMany_OUT,
		OneWay_OUT,
		OneWay_IN,
	}
}
