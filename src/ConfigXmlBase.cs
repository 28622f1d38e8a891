/*
 * Keeps a three-slot cursor (parent, current, child) over the CGXMLNode tree rooted at
 * mXmlRootNode and moves it with name lookups. FindNode steps the current slot along its siblings,
 * and FindChildNode steps the child slot under the current node. IntoNode and OutNode shift the
 * three slots down or up one level. Each move goes through cg_SetNode, so the three slots change
 * together. The readers return the name, text or attribute of the slot they target, or an empty
 * string when that slot is null. A root must be set first, through the derived Open or
 * setXmlRootNode.
 */
using UnityEngine;

public class ConfigXmlBase {
	public CGXMLNode mXmlRootNode;
	
	/// <summary>
	/// A null slot means the next lookup at that level starts from the first candidate rather than
	/// after a previous match.
	/// </summary>
	private CGXMLNode mCurParentNode;//父节点
	private CGXMLNode mCurNode;		//当前的节点
	private CGXMLNode mCurChildNode;	//当前的子节点
	
	public ConfigXmlBase()
	{
		mXmlRootNode = null;
		mCurParentNode = null;
		mCurNode = null;
		mCurChildNode = null;
	}
	
	public bool Open(System.IO.Stream stream)
	{
		return true;
	}
	
	public bool Save(string path)
	{
		return true;		
	}
	
	public bool ReadTextByte(byte[] txtByte)
	{
		return true;
	}
	
	public bool ReadText(string txt)
	{
		return true;
	}	
	
	public bool CreateNew(string rootName)
	{		
		return true;
	}
	
	//关闭配置文件
	/*****************************************************************
	 * other: 关闭读取的配置文件，关闭后不允许直接操作
	 ******************************************************************/
	public void Close()
	{
		mXmlRootNode = null;
		mCurParentNode = null;
		mCurNode = null;
		mCurChildNode = null;
	}
	
	//检查字文件的效性
	/*****************************************************************
	 * return : 打开成功且有节点返回TRUE
	 * other : 检查文件的有效性，默认打开时失效
	 ******************************************************************/
	public bool IsValid()
	{
		// Both a root that was never set and a root with no children count as invalid, and
		// FindNode and FindChildNode then return false.
		if (mXmlRootNode != null)
		{
			if (mXmlRootNode.GetChildCount() > 0)
			{
				return true;
			}

			return false;
		}

		return false;
	}
	
	//重置 节点指针
	/******************************************************************
	 * other : 打开文件后节点指针为空，需要执行此函数后，重新打开文件
	 *******************************************************************/
	public void ResetPos()
	{
		// With every slot cleared, the next FindNode starts at the root itself.
		cg_SetNode(null, null, null);
	}
	
	public void ResetCurPos()
	{
		// Keeps the parent, so the next FindNode restarts at that parent's first child.
		cg_SetNode(mCurParentNode, null, null);
	}
			
	public void ResetChildPos()
	{
		// Keeps the current node, so the next FindChildNode restarts at its first child.
		cg_SetNode(mCurParentNode, mCurNode, null);
	}
	
	//查找连续的节点元素 
	/******************************************************************
	 * name : 元素名称
	 * return : 当前节点中的元素，如果元素不存在则为空值。
	 * ***************
	 * other: 查找兄弟节点，连续查找元素-前来顺转，执行函数每次将获得当前元素的值
	 * *****************************************************************/
	public bool FindNode()
	{
		// With no name, cg_FindNode returns the next candidate whatever its name, so this simply
		// steps to the next sibling.
		return FindNode(null);
	}
	
	public bool FindNode(string name)
	{
		if (IsValid() == false)
		{
			return false;
		}

		// The search starts after mCurNode; if there is no current node it starts at the parent's
		// first child, and if there is no parent either, at the root. For example, under parent P
		// with children a, b, a, two calls to FindNode("a") land on the first and then the second
		// a. A third call returns false and leaves the cursor where it was.
		CGXMLNode foundNode = cg_FindNode(mCurParentNode, mCurNode, name);
		if (foundNode != null)
		{
			// The parent slot is taken from the found node's own parent link, and the child slot
			// is cleared for the next FindChildNode.
			cg_SetNode(cg_GetParentNode(foundNode), foundNode, null);
			return true;
		}

		return false;
	}
	
	public bool ResetCPFindNode(string name)
	{
		// Restarts the sibling search from the first child of the current parent.
		ResetCurPos();
		return FindNode(name);
	}
	
	
	//查找子节点元素
	/******************************************************************
	 * name : 元素名称
	 * return : 当前节点中的元素，如果元素不存在则为空值。
	 * ***************
	 * other: 查找所属兄弟节点下的子节点，连续查找元素-前来顺转，执行函数每次将获得当前元素的值
	 * *****************************************************************/
	public bool FindChildNode()
	{
		return FindChildNode(null);
	}
	
	public bool FindChildNode(string name)
	{
		if (IsValid() == false)
		{
			return false;
		}

		// With no current node, it first steps to the next node (the root when all slots are
		// empty) so that there is a node to search under.
		if (mCurNode == null)
		{
			FindNode();
		}

		// The search starts after the current child, or at the current node's first child when the
		// child slot is empty.
		CGXMLNode foundNode = cg_FindNode(mCurNode, mCurChildNode, name);
		if (foundNode != null)
		{
			CGXMLNode foundNodeParent = foundNode.GetParentNode();
			// The cursor is rebuilt from the found node's links: its parent becomes the current
			// node, the grandparent becomes the parent slot and the found node becomes the child.
			cg_SetNode(cg_GetParentNode(foundNodeParent), foundNodeParent, foundNode);
			return true;
		}

		return false;
	}
	
	
	//进入下一个元素，并设置当前元素为当前操作元素
	/*******************************************************************
	 * return : TURE,进入成功
	 ********************************************************************/
	public bool IntoNode()
	{
		if (mCurNode != null)
		{
			// Shifts down one level: the current node becomes the parent and the child becomes the
			// current node. If no child had been found, the current slot becomes null, so the next
			// FindNode scans the new parent's children from the first one.
			cg_SetNode(mCurNode, mCurChildNode, null);
			return true;
		}

		return false;
	}
	
	
	
	//退出至当前元素的父节点，并设置
	/******************************************************************
	 * return : TRUE,成功将删除当前操作节点，并设置当前值
	 ****************************************************************/
	public bool OutNode()
	{
		if (mCurParentNode != null)
		{
			// Shifts up one level: the parent becomes the current node, the current node becomes
			// the child, and the parent's own parent fills the parent slot.
			cg_SetNode(cg_GetParentNode(mCurParentNode), mCurParentNode, mCurNode);
			return true;
		}
		else if(mCurNode != null)
		{
			// With no parent slot, it climbs from the current node's own parent links instead; it
			// returns false only when both slots are null.
			CGXMLNode curNodeParent = cg_GetParentNode(mCurNode);
			CGXMLNode curNodeGrandparent = cg_GetParentNode(curNodeParent);
			cg_SetNode(curNodeGrandparent, curNodeParent, mCurNode);
			return true;
		}

		return false;
	}
	
	//在元素得到节点的名称
	/*******************************************************************
	 * return : 节点的名称
	 * other : 得到当前操作元素的名称
	 * *********************
	 * *********************/
	public string GetNodeName()
	{
		return cg_GetNodeName(mCurNode);
	}
	
	public string GetChildNodeName()
	{
		return cg_GetNodeName(mCurChildNode);
	}
	
	
	
	//得到节点的参数
	/*******************************************************************
	 * return : 当前操作元素中的数据
	 * other : 当操作元素不存在则为返回空值。
	 * **********************
	 * ************************************************************/
	public string GetData()
	{
		return cg_GetData(mCurNode);
	}
	
	//得到子节点参数
	/*************************************************************
	 * return : 
	 ************************************************************/
	public string GetChildData()
	{
		return cg_GetData(mCurChildNode);
	}

	//得到属性
	/*****************************************************************
	 * attr : 属性的名称
	 ******************************************************************/
	public string GetAttrib(string attr)
	{
		return cg_GetAttrib(mCurNode, attr);
	}

	//得到根节点属性
	/*****************************************************************
	 * attr : 属性的名称
	 ******************************************************************/
	public string GetRootAttrib(string attr)
	{
		// Reads the root itself rather than a cursor slot, so it needs mXmlRootNode to be set.
		return mXmlRootNode.GetAttribute(attr);
	}

	
	//得到子节点属性
	/*****************************************************************
	 * attr : 属性的名称
	 ******************************************************************/
	public string GetChildAttrib(string attr)
	{
		return cg_GetAttrib(mCurChildNode, attr);
	}
		
	
	
	//得到父节点的属性
	/*****************************************************************
	 * attr : 属性的名称
	 ******************************************************************/
	public string GetParentAttrib(string attr)
	{
		return cg_GetAttrib(mCurParentNode, attr);
	}
	
	//设置数据
	/***********************************************************
	 * data : 数据
	 ************************************************************/
	public bool SetData(string data)
	{
		return cg_SetData(mCurNode, data);
	}
	
	//设置子节点数据
	/***********************************************************
	 * data : 数据
	 ************************************************************/
	public bool SetChildData(string data)
	{
		return cg_SetData(mCurChildNode, data);
	}



	//设置属性
	/***********************************************************
	 * name : 属性的名称
	 * data : 属性的值
	 ************************************************************/
	public bool SetAttrib(string name, string data)
	{
		return cg_SetAttrib(mCurNode, name, data);
	}
		
	//添加子属性
	/***********************************************************
	 * name : 属性的名称
	 * data : 属性的值
	 ************************************************************/
	public bool SetChildAttrib(string name, string data)
	{	
		return cg_SetAttrib(mCurChildNode, name, data);
	}
	
	
	//设置父亲属性
	/***********************************************************
	 * name : 属性的名称
	 * data : 属性的值
	 ************************************************************/
	public bool SetParentAttrib(string name, string data)
	{
		return cg_SetAttrib(mCurParentNode, name, data);
	}
	

	//添加节点
	/***********************************************************
	 * name : 节点的名称
	 ***********************************************************/
	public bool AddNode(string name)
	{
		return AddNode(name, string.Empty);
	}
	
	public bool AddNode(string name, string data)
	{
		return cg_AddNode(name, data);
	}
	
	/// <summary>
	/// Null-tolerant parent lookup, so cursor shifts at the top of the tree give null instead of
	/// throwing.
	/// </summary>
	private CGXMLNode cg_GetParentNode(CGXMLNode node)
	{
		CGXMLNode parentNode = null;

		if (node != null)
		{
			parentNode = node.GetParentNode();
		}

		return parentNode;
	}

	private CGXMLNode cg_FindNode(CGXMLNode parentNode, CGXMLNode node, string path)
	{		
		if (node != null)
		{
			node = node.GetNextNode();
		}
		else if (parentNode != null)
		{
			System.Collections.Generic.List<CGXMLNode> nodeList = parentNode.GetChildList();
			if (nodeList != null && nodeList.Count > 0)
			{
				node = nodeList[0];
			}
		}
		else
		{
			node = mXmlRootNode;
		}


		// An empty or null name accepts the starting node itself.
		if (string.IsNullOrEmpty(path))
		{
			return node;
		}

		// A linear walk along the next-sibling links; the first exact name match wins.
		while (node != null)
		{
			if (node.GetName() == path)
			{
				return node;
			}

			node = node.GetNextNode();
		}
	
		return null;
	}
	
	private void cg_SetNode(CGXMLNode nodeParent, CGXMLNode node, CGXMLNode nodeChild)
	{
		mCurParentNode = nodeParent;
		mCurNode = node;
		mCurChildNode = nodeChild;
	}
	
	
	private string cg_GetNodeName(CGXMLNode node)
	{
		if (node != null)
		{
			return node.GetName();
		}

		return string.Empty;
	}
	
	
	private string cg_GetData(CGXMLNode node)
	{
		if (node != null)
		{
			return node.GetValue();
		}

		return string.Empty;
	}
	
	private string cg_GetAttrib(CGXMLNode node, string attr)
	{	
		if (node != null)
		{
			return node.GetAttribute(attr);
		}
		
		return string.Empty;
	}
	
	
	private bool cg_SetData(CGXMLNode node, string data)
	{
		return false;
	}
	
	private bool cg_SetAttrib(CGXMLNode node, string attrName, string data)
	{
		return false;
	}
	
	private bool cg_AddNode(string name, string data)
	{
		return true;
		
	}
	
	/// <summary>
	/// This does not touch the cursor slots, which may still point into an earlier tree; call
	/// ResetPos afterwards to start lookups from the new root.
	/// </summary>
	public void setXmlRootNode(CGXMLNode Node)
	{
		mXmlRootNode = Node;
	}
};
