/*
 * Fills tip-window labels from an encoded string. IntroduceDescInfo activates the child at the
 * given path. GetDescInfo splits the string into value, description and extra text.
 * SetLabelContent writes these line by line into the LabelLeft, LabelCenter and optional
 * LabelRight labels under that child. SetLabelContent also stores the left label's line height in
 * labelHeigth, which JudgeNewLine then uses to pad the left column so its lines stay level with
 * the center column.
 */
using UnityEngine;


public class XHInfoBase : XHDestroyWindow
{	
	protected class DescInfo
	{
		public string desc;
		public string value;
		public string addValue;
	}
	
	protected int labelHeigth;
	protected int labelWidth;

	protected string labelPath;
	protected XHTipDescType descType;

	/// <summary>
	///  路径  内容 
	/// </summary>
	/// <param name="path">Path.描述的根目录</param>
	/// <param name="str">Str.描述的内容</param>

	public virtual void IntroduceDescInfo(string path,string str,XHTipDescType type)
	{
		labelPath = path;
		descType = type;

		Transform root = transform.Find(path);
		if(root!=null)
		{
			root.gameObject.SetActive(true);
		}
		// The label pass below is always given twoLineType, so only LabelLeft and LabelCenter are
		// written here, whatever type was passed in.
		DescInfo info = GetDescInfo(str,type);

		SetLabelContent(info.desc,info.value,info.addValue,root,XHTipDescType.twoLineType);
	}

	/// <summary>
	/// 获取desc与value的值
	/// </summary>
	/// <returns>The desc info.</returns>
	/// <param name="str">String.</param>
	protected DescInfo GetDescInfo(string str,XHTipDescType type)
	{
		DescInfo info = new DescInfo();
		info.desc = string.Empty;
		// Even-indexed pieces of the '&'-split go to value and odd-indexed ones to desc, so
		// "10&Attack" gives value "10" and desc "Attack". An empty string leaves desc empty.
		string[] arrayDesc = str.Split('&');
		for(int i = 0;i<arrayDesc.Length;i++)
		{
			if(i%2==0)
			{
				info.value += arrayDesc[i];
			}
			else
			{
				info.desc += arrayDesc[i];
			}
		}
		// For threeLineType the value is split again on '|': even pieces stay in value and odd
		// ones go to addValue. So "10|5&Attack" ends as value "10", addValue "5" and desc
		// "Attack". For other types addValue stays null.
		if(type == XHTipDescType.threeLineType)
		{
			string[] arrayValue = info.value.Split('|');
			info.value = string.Empty;
			for(int i = 0;i<arrayValue.Length;i++)
			{
				if(i%2==0)
				{
					info.value += arrayValue[i];
				}
				else
				{
					info.addValue +=arrayValue[i];
				}
			}
		}
		return info;
	}

	/// <summary>
	/// Sets the content of the label.
	/// </summary>
	/// <param name="desc">Desc.</param>
	/// <param name="value">Value.</param>
	protected void SetLabelContent(string desc,string value,string addDesc,Transform root,XHTipDescType descType)
	{
		UILabel left = null;
		UILabel center = null;
		UILabel right = null;

		Transform ga = root.Find("LabelLeft");
		if(ga!=null)
		{
			left = ga.gameObject.GetComponent<UILabel>();
			labelHeigth = left.fontSize+left.spacingY;
			labelWidth   = left.fontSize+left.spacingX;
		}
		ga = root.Find("LabelCenter");
		if(ga!=null)
		{
			center = ga.gameObject.GetComponent<UILabel>();
		}
		// Both labels are required; if either is missing, nothing is written and labelHeigth keeps
		// whatever the left lookup set.
		if(left == null||center == null){return;}	
		if(descType == XHTipDescType.threeLineType)
		{
			ga = root.Find("LabelRight");
			if(ga!=null)
			{
				right = ga.gameObject.GetComponent<UILabel>();
			}
			if(right == null){return;}	
		}

		string[] arrayLeft = value.Split('\n');
		string[] arryCenter = desc.Split('\n');
		string[] arrayRight = null;
		if(descType == XHTipDescType.threeLineType)
		{
			arrayRight = addDesc.Split('\n');
		}
		// Values go to LabelCenter and descriptions to LabelLeft. Only indices present in both
		// line arrays are written, so extra lines on the longer side are dropped. Text is appended
		// to what the labels already hold.
		for(int i = 0;i<arrayLeft.Length;i++) 
		{
			for(int j = 0;j<arryCenter.Length;j++)
			{
				if(i==j)
				{
					if(i!=0)
					{
						center.text = center.text+"\n"+arrayLeft[i];
						string newLine = JudgeNewLine(left.height,center.height);

						left.text = left.text+newLine+arryCenter[j];

						if(descType == XHTipDescType.threeLineType&&!string.IsNullOrEmpty(arrayRight[j]))
						{
							right.text = right.text+newLine+arrayRight[j];
						}
					}
					else
					{
						center.text +=arrayLeft[i];
						left.text +=arryCenter[j];
						if(descType == XHTipDescType.threeLineType&&!string.IsNullOrEmpty(arrayRight[j]))
						{
							right.text += arrayRight[j];
						}
					}
					break;
				}
			}
		}

	}
	public string JudgeNewLine(int beforeHeight,int backHeight)
	{
		string str = string.Empty;
		int _height = backHeight - beforeHeight;
		// Pads with one newline per full label height of difference. With labelHeigth 24 and
		// heights 24 and 72, the gap is 48, which gives two newlines. A gap of 24 or less gives a
		// single newline.
		if(_height>labelHeigth)
		{ 
			for(int i = 0;i<(_height/labelHeigth);i++) 
			{
				str +="\n";
			}
		}
		else
		{
			str ="\n";
		}
		return str;
	}
}
