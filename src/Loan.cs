/*
 * Loan state; num holds a 1-based index, 0 meaning no loan.
 */
using System;

[Serializable]
public class Loan
{
	public int num;

	public float t;
}
