/*
 * Two enum values that tag a node as a folder or a request.
 */
namespace ApiClient;

public enum NodeType { Folder, Request }
