/*
 * Data row that wraps a list of DoTrainingEntity results, one per horse.
 */
using System.Collections.Generic;

public class AutoTrainingEnity : DataRow
{
	public List<DoTrainingEntity> horses;
}
