#!/usr/bin/env bash
# Builds the four parts, the stand-ins and the tests, and puts ECharts (npm package) into the site.
set -e
cd "$(dirname "$0")"
dotnet build AgentManager.sln -nologo -v q
if [ ! -f AgentManager/web/js/echarts.min.js ]; then
  (cd conf && npm install --no-audit --no-fund --silent echarts@5 >/dev/null)
  mkdir -p AgentManager/web/js
  cp conf/node_modules/echarts/dist/echarts.min.js AgentManager/web/js/
fi
