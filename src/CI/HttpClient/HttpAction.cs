/*
 * Lists the five HTTP verbs a request can use: Delete, Get, Patch, Post, Put.
 */
namespace CI.HttpClient
{
	public enum HttpAction
	{
		Delete,
		Get,
		Patch,
		Post,
		Put,
	}
}
